using UnityEngine;

public class UIPopupPanelPlayerManager3D : UIPopupPanel
{
	public UITexture textureCharacter;

	GameCharacter m_currentCharacter;

	void ChangeCharacter(GameCharacter character)
	{
		// A null character hides the texture and clears m_currentCharacter, so the next
		// OnIn with a real character still counts as a change.
		if (character == null)
		{
			textureCharacter.enabled = false;
			m_currentCharacter = null;
			return;
		}

		textureCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(character.CharacterInfo.AssetID);
		textureCharacter.enabled = true;
		m_currentCharacter = character;
	}

	Material CreateMaterial()
	{
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		return new Material(shader);
	}

	Texture2D LoadTexture(string path)
	{
		return (Texture2D)Resources.Load(path, typeof(Texture2D));
	}

	protected override void OnIn(bool isFirstCall)
	{
		GameCharacter nextCharacter = GameCharacterManager.Instance.GetCurrentCharacter(GameData.Instance.CurrentGame);
		
		// The texture is reloaded only when the current character for the active sport has changed
		// since the last time the panel opened.
		if (m_currentCharacter != nextCharacter)
		{
			ChangeCharacter(nextCharacter);
		}
	}
}

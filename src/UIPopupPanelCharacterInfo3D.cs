using UnityEngine;

/// <summary>
/// 캐릭터 3D 정보 팝업창
/// </summary>
public class UIPopupPanelCharacterInfo3D : UIPopupPanel
{
    /// <summary>
    /// 선택된 3D 캐릭터 표시 텍스처
    /// </summary>
    public UITexture textureCharacter;

    /// <summary>
    /// 선택된 3D 캐릭터 정보 텍스트
    /// </summary>
    public UILabel textureCharacterInfo;

    /// <summary>
    /// 캐릭터 외형 및 텍스트 변경
    /// </summary>
    private void ChangeCharacter(GameCharacter character)
    {
        if (character == null)
        {
            // The info text is left as it was when there is no character.
            textureCharacter.enabled = false;
            return;
        }
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(character.CharacterID);
        // The texture comes from character.CharacterInfo, while the text uses charInfo looked up
        // by id.
        textureCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(character.CharacterInfo.AssetID);
        textureCharacter.enabled = true;
        textureCharacterInfo.text = MakeCharacterText(character, charInfo);
    }

    /// <summary>
    /// 언릿에서 지금 캐릭터 초상화를 그릴 수 있는 머터리얼을 만드
    /// </summary>
    private Material CreateMaterial()
    {
        Shader shader = Shader.Find("Unlit/Transparent Colored");
        return new Material(shader);
    }

    /// <summary>
    /// 초상화가 있는 텍스쳐 가져오기
    /// </summary>
    private Texture2D LoadTexture(string path)
    {
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;
    }

    /// <summary>캐릭터의 점수 보너스를 포함하는 캐릭터의 정보 텍스트 만들기</summary>
    private string MakeCharacterText(GameCharacter character, GameCharacterInfo info)
    {
        string text = string.Empty;

        // Only a positive bonus adds text; otherwise the result is an empty string.
        if (character.ScoreBonus > 0f)
        {
            text += Localization.instance.Get("CharacterSkill_Score", character.ScoreBonus);
        }

        return text;
    }

    /// <summary>
    /// 패널 시스템에서 Play 불렸을 때 호출된다
    /// </summary>
    /// <param name="isFirstCall">처음 재생 여부</param>
    protected override void OnIn(bool isFirstCall)
    {
        // Filled on every entry, so a character changed since the last one is shown.
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
        ChangeCharacter(gameCharacter);
    }

}

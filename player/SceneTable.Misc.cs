using UnityEngine;

/// <summary>
/// The Components scene: a test scene that holds the helper components (animation events and
/// queue, billboard, resizers, drag helpers, button particles, colour and fill animations, the
/// audio helpers, the music player).
/// </summary>
public static partial class SceneTable
{
	static void BuildComponents()
	{
		GuiCamera();
		Root<Camera>("MainCamera");

		// The music player's clip is left unset: it comes from the music bundle by name.
		Root<BGAPlayer>("BGAPlayer").bgaName = "BGM_Mainmenu";

		Root<AnimationPlayAudio>("AnimationPlayAudio");
		PanelActiveAudio panelAudio = Root<PanelActiveAudio>("PanelActiveAudio");
		panelAudio.activeAudioClips = new AudioClip[] { Clip(), Clip() };
		panelAudio.isRandom = true;
		panelAudio.isDisableStop = true;
		Root<Animation>("UIAnimation").gameObject.AddComponent<UIAnimation>().animationAudio = Clip();
		VoicePlayer voice = Root<VoicePlayer>("VoicePlayer");
		voice.m_VoiceList = new AudioClip[] { Clip(), Clip() };
		voice.m_PriorityVoiceList = new AudioClip[] { Clip() };

		AnimationQueue queue = Root<Animation>("AnimationQueue").gameObject.AddComponent<AnimationQueue>();
		queue.animations = new string[] { "In", "Loop" };
		Root<Animation>("AnimationLoop").gameObject.AddComponent<AnimationLoop>().animationName = "Loop";
		Root<AnimationEventListener>("AnimationEventListener");
		AnimationEventParticle particle = Root<AnimationEventParticle>("AnimationEventParticle");
		particle.particle1 = new ParticleSystem[] { Child("Particle", particle.transform, Vector3.zero).AddComponent<ParticleSystem>() };
		Root<OnDisableAnimation>("OnDisableAnimation");

		Root<Billboard>("Billboard").m_isRotationY = true;
		Root<AutoResizer>("AutoResizer").anchor = AutoResizer.Anchor.Top;
		Root<UICover>("UICover");
		Root<ButtonActivate>("ButtonActivate");
		Root<PageButton>("PageButton");
		Root<DragHelper>("DragHelper");
		Root<TrailRenderer>("DragLineRenderer").gameObject.AddComponent<DragLineRenderer>();
		NGUIButtonParticle button = Root<NGUIButtonParticle>("NGUIButtonParticle");
		button.particles = new ParticleSystem[] { Child("Particle", button.transform, Vector3.zero).AddComponent<ParticleSystem>() };
		Root<UISprite>("NGUIColorAnimation").gameObject.AddComponent<NGUIColorAnimation>();
		UISprite filled = Root<UISprite>("NGUIFilledSpriteFillAmountAnimation");
		filled.type = UISprite.Type.Filled;
		filled.gameObject.AddComponent<NGUIFilledSpriteFillAmountAnimation>().fillAmount = 0.5f;
		Root<InteractiveCloth>("InteractiveClothTimeCrashSafer").gameObject.AddComponent<InteractiveClothTimeCrashSafer>();
		Root<SampleInfo>("SampleInfo");
		HackingInspector.Instance.Init();
	}

	/// <summary>
	/// A blank clip, as the scene holds for these components.
	/// </summary>
	static AudioClip Clip()
	{
		return (AudioClip)System.Activator.CreateInstance(typeof(AudioClip), true);
	}
}

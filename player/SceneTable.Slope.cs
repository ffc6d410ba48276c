using UnityEngine;

/// <summary>
/// The Bobsleigh run, the Athletic run (relay race) and the Baseball background. The engine fills the
/// rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	/// <summary>
	/// The relay: the track round the origin, five runners (the first is the player's), the fever hit
	/// mark with its button and message, and the dog that chases the runners.
	/// </summary>
	static void BuildAthleticRun()
	{
		GuiCamera();
		Root<AthleticRunTrackPath>("Track");
		AthleticRunGameSystem system = Root<AthleticRunGameSystem>("AthleticRunGameSystem");
		system.AthleticChar = new AthleticRunCharacter[5];
		Transform[] runners = new Transform[system.AthleticChar.Length];
		for (int i = 0; i < runners.Length; i++)
		{
			GameObject go = new GameObject("Runner" + i);
			go.AddComponent<Animation>();
			AthleticRunRunner runner = go.AddComponent<AthleticRunRunner>();
			runner.side = i * 1.22f;
			runner.startLine = AthleticRunDefine.startLine;
			runner.isChrSelect = i == 0;
			runner.CharFace = new GameObject[3];
			for (int f = 0; f < runner.CharFace.Length; f++)
				runner.CharFace[f] = Child("Face" + f, go.transform, Vector3.zero);
			// The baton runner waiting at the line, who breaks off when the race starts.
			runner.ReadyObject = Child("ReadyObject", go.transform, Vector3.zero);
			runner.ReadyObject.AddComponent<Animation>();
			system.AthleticChar[i] = runner;
			runners[i] = go.transform;
		}

		AthleticRunMasseText message = Root<AthleticRunMasseText>("MasseText");
		GameObject hitPos = Root<AthleticRunHitPos>("HitPos").gameObject;
		AthleticRunFeverHit feverHit = Child("FeverHit", hitPos.transform, Vector3.zero).AddComponent<AthleticRunFeverHit>();
		Child("HitEffect", feverHit.transform, Vector3.zero).AddComponent<ParticleSystem>();
		feverHit.Messagetext = message;

		GameObject dog = new GameObject("Dog");
		dog.transform.position = new Vector3(0f, 0f, -30f);
		dog.AddComponent<NavMeshAgent>();
		dog.AddComponent<Animation>();
		dog.AddComponent<AthleticRunDog>().playerTrsn = runners;
	}
}

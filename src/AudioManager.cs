using UnityEngine;

/// <summary>
/// Lazily created on first access and kept across scene loads, as GameStatus is. Music and ambient
/// loop on their own sources and fade in and out; effects play once on a third source.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager _instance;
	public static AudioManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject audioManagerObject = new GameObject("AudioManager");
				DontDestroyOnLoad(audioManagerObject);
				_instance = audioManagerObject.AddComponent<AudioManager>();
			}
			return _instance;
		}
	}

	public enum Music { Intense, MusicSad, MusicAngry, MusicHappy, MusicIntro }
	public enum Ambient { GrayAmbient }
	public enum SFX { DoorTeleport, DoorActivate, Death }

	// Each source sits on its own child, so cancelling one source's fade leaves the others alone.
	private AudioSource musicSource;
	private AudioSource ambientSource;
	private AudioSource sfxSource;

	void Awake()
	{
		musicSource = AddSource("Music", true);
		ambientSource = AddSource("Ambient", true);
		sfxSource = AddSource("Sfx", false);
	}

	AudioSource AddSource(string sourceName, bool loop)
	{
		GameObject sourceObject = new GameObject(sourceName);
		sourceObject.transform.SetParent(transform);
		AudioSource source = sourceObject.AddComponent<AudioSource>();
		source.loop = loop;
		return source;
	}

	public void BeginMusic(Music music, float fade)
	{
		Begin(musicSource, music.ToString(), fade);
	}

	public void StopMusic(float fade)
	{
		Stop(musicSource, fade);
	}

	public void BeginAmbient(Ambient ambient, float fade)
	{
		Begin(ambientSource, ambient.ToString(), fade);
	}

	public void StopAmbient(float fade)
	{
		Stop(ambientSource, fade);
	}

	public void PlaySfx(SFX sfx)
	{
		sfxSource.PlayOneShot(Load(sfx.ToString()));
	}

	public void PlayColorChangeSfx(ColorManager.MoodColor color)
	{
		sfxSource.PlayOneShot(Load("ColorChange" + color));
	}

	AudioClip Load(string clipName)
	{
		return Resources.Load<AudioClip>("Audio/" + clipName);
	}

	/// <summary>
	/// Cancels a fade still running on the source, so a Begin right after a Stop keeps playing.
	/// </summary>
	void Begin(AudioSource source, string clipName, float fade)
	{
		LeanTween.cancel(source.gameObject);
		source.clip = Load(clipName);
		source.volume = 0f;
		source.Play();
		LeanTween.value(source.gameObject, 0f, 1f, fade)
			.setOnUpdate((float val) => { source.volume = val; });
	}

	void Stop(AudioSource source, float fade)
	{
		LeanTween.cancel(source.gameObject);
		LeanTween.value(source.gameObject, source.volume, 0f, fade)
			.setOnUpdate((float val) => { source.volume = val; })
			.setOnComplete(() => { source.Stop(); });
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Aud_Script : MonoBehaviour 
{
	AudioSource BgMusic;
	GameObject AudioHolder;

	private static Aud_Script _instance;
	private Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();


	
	public static Aud_Script instance
	{
		get
		{
			if(_instance==null)//esto sirve para hacer el singleton sin problema de crear muchos inits cargando la escena asi que hace un find antes del dont destroy
			{
				_instance = FindObjectOfType<Aud_Script>();
				
				if(_instance == null)

				{
					GameObject go = new GameObject();
					_instance = go.AddComponent<Aud_Script>();
					
				}
				// An instance made or found here is kept across scene loads as well.
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	public float FadingTime = 10;

	private void Create()
	{
		GameObject go = new GameObject();
		_instance=go.AddComponent<Aud_Script>();
	}

	void Awake()//método awake, esto solo lo llama una vez al estar hasta arriba, empieza a usar las cosas.
		//también hace un singleton para el script, soniendo que solo haya una instancia cuando se reconstruye la escena.
		//esto sirve porque cuando se reconstruye la escena se crea el script nuevamente y hace que el objeto que sostiene el script se cree y destruya,
		//provocando que el script se quiera cargar de nuevo. Con este condicional controlamos que elimine ese objeto y si existe no haga nada.
	{
		if(_instance == null)
		{
			_instance = this;

			// Only the first instance plays music; later copies loaded with a scene are destroyed.
			DontDestroyOnLoad(this);
			Play();
		}
		else if(this!=_instance)
		{
			Destroy(this.gameObject);
		}


	}


	public void  Play ()
	{
		Debug.Log("cosa");
		if(BgMusic==null)

		{
			// The source is added to the singleton's object, so it lasts across scenes.
			BgMusic = instance.gameObject.AddComponent<AudioSource>();//esto le asigna el compoennte para reproducir sonido
			BgMusic.clip=((AudioClip)Resources.Load("Audio/BgMusic"));//le carga la cción que va a reproducir
			BgMusic.loop= true;//pon el loop activado
			BgMusic.volume=0;//pone el volumen en 0 para hacerlo cuando vaya a reproducir
			
			StartCoroutine(FadeIn());
		}

	}

	public void reload()
	{
		BgMusic.Stop();
		BgMusic.Play();
	}

	public IEnumerator FadeOut()
	{
		// Fades in 100 steps, each FadingTime/100 seconds, 0.1 s at the default 10.
		float minifade = FadingTime/100;
		for(int x=0;x<100;x++)
		{
			// Volume is clamped at zero, so it goes silent after 10 of the 100 steps.
			BgMusic.volume-=.1f;
			yield return new WaitForSeconds(minifade);
		}
		BgMusic.Stop();
	}

	public void StopBg()
	{
		BgMusic.Stop();
	}

	public IEnumerator FadeIn()
	{
		BgMusic.Play();
		float minifade = FadingTime/100;
		for(int x=0;x<100;x++)
		{
			// 100 steps of 0.005 take volume from 0 to 0.5.
			BgMusic.volume+=.005f;
			yield return new WaitForSeconds(minifade);
		}
	
	}

	public void check()
	{
		if(BgMusic==null)

		{
			BgMusic = instance.gameObject.AddComponent<AudioSource>();
		}
	}

	public void SFX(string name)
	{
		check();
		// Clips are loaded from Resources/Audio on first use.
		if(!Clips.ContainsKey(name))
			Clips[name] = (AudioClip)Resources.Load("Audio/" + name);
		BgMusic.PlayOneShot(Clips[name],1);
	}
	public void SFX(AudioClip clip)
	{
		check();
		BgMusic.PlayOneShot(clip,1);
	}
}

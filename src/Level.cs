/*
 * Serializable pair of a scene name and its music. The load methods pass the name to SceneManager
 * in single or additive mode, blocking or async; SetActive looks the scene up by name, so it must
 * already be loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Level
{
    [SerializeField]
    private string _name;
    [SerializeField]
    private AudioClip _music;

	public string name
	{
		get { return _name; }
	}
	
	public AudioClip music
	{
		get { return _music; }
	}

	public void Load()
	{
		SceneManager.LoadScene(name, LoadSceneMode.Single);
	}
	
	public AsyncOperation LoadAsync()
	{
		return SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
	}

	public void LoadAdditive()
	{
		SceneManager.LoadScene(name, LoadSceneMode.Additive);
	}
	
	public AsyncOperation LoadAsyncAdditive()
	{
		return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
	}

	public AsyncOperation Unload()
	{
		return SceneManager.UnloadSceneAsync(name);
	}

	public void SetActive()
	{
		Scene scene = SceneManager.GetSceneByName(name);
		SceneManager.SetActiveScene(scene);
	}
	
	public void Set()
	{
	}
	
	public void Set(int index)
	{
	}
}

/*
 * Awake initialises AppSystem.Control and installs a director created from the type named in
 * m_DirectorName; Start destroys this object.
 */
using UnityEngine;

public class StartUp : MonoBehaviour {

	//DirectorClass名
	public string m_DirectorName;

	//初期処理
	public void Awake()
		{
		  	AppSystem.Control.Init();

			AppSystem.Control.SetSceneDirector((Scene.Base)System.Activator.CreateInstance(System.Type.GetType(m_DirectorName)));
		}

	public void Start()
		{
			Destroy(gameObject);
		}
}

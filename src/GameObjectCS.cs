using UnityEngine;

//NOTE: Class Name Should Same With File Name.
public class GameObjectCS : MonoBehaviour {
	//Event.
	public GameObjectCS.GameObjectDelegate onStart;
	public GameObjectCS.GameObjectDelegate onDestroy;

	public delegate void GameObjectDelegate (GameObject go);

	void Start()
	{
		if ( onStart != null )
			onStart( gameObject );
	}

	void OnDestroy()
	{
		if ( onDestroy != null )
			onDestroy( gameObject );
	}
}

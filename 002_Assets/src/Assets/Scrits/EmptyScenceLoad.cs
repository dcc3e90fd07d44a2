using UnityEngine;

public class EmptyScenceLoad : MonoBehaviour {

	// the Empty scene only passes on to the scene GameManger names
	void Start () {
		Application.LoadLevel(SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName);
	}
}

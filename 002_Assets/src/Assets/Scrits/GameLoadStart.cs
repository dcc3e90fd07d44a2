/*
 * Defines a persistent singleton whose coroutine st waits on test through yield return
 * StartCoroutine, so "stb" logs only after test's two-second wait and second log.
 */
using UnityEngine;
using System.Collections;

namespace Dorvotra {
public class Handler : SingletonDontDestoryUnity<Handler> {


	IEnumerator test()
	{
		Debug.Log("timea" + Time.time);
		
		yield return new WaitForSeconds(2);
		Debug.Log("timeb" + Time.time);
		
	}
	
	IEnumerator st()
	{
		Debug.Log("sta" + Time.time);
		
		yield return StartCoroutine(test());
		Debug.Log("stb" + Time.time);
		
	}

	// Use this for initialization
	void Start () {

	}
	

	
}
}

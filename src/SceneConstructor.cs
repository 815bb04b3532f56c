/*
 * Instantiates a list of prefabs and then a list of prefabs loaded by Resources path, one per
 * frame, and then destroys its own GameObject. Start launches BeginConstruction, which runs the
 * direct prefabs first and the named resources second, and waits on each as a nested coroutine. In
 * debug mode every step pauses in WaitForButton, which sets a shared flag that only the OnGUI
 * button clears.
 */
using UnityEngine;
using System.Collections;

public class SceneConstructor : MonoBehaviour {

	[SerializeField] private bool debug = false;
	[SerializeField] private GameObject[] sceneObjects;
	[SerializeField] private string[] sceneObjectNames;
	/// <summary>
	/// Set by WaitForButton and cleared by the OnGUI button; while it is true, the current load
	/// step stays paused.
	/// </summary>
	private bool waitForButton = false;
	private string debugLabel = "";
	
	// Use this for initialization
	void Start () {
        StartCoroutine(BeginConstruction());
	}
	
    IEnumerator BeginConstruction()
    {
		if (sceneObjects.Length > 0)
			yield return StartCoroutine(LoadObjects());
		if (sceneObjectNames.Length > 0)
			yield return StartCoroutine(LoadObjectsFromResources());
    }
	
	IEnumerator LoadObjectsFromResources()
	{
		for (int i = 0; i < sceneObjectNames.Length; i++)
		{
			if (debug)
				yield return StartCoroutine(WaitForButton("Load " + sceneObjectNames[i]));
			yield return StartCoroutine(LoadResource(i));
		}
		
		Destroy(gameObject);
		yield return null;
	}
	
	IEnumerator LoadResource(int iObject)
	{
		// Loads one object per call, and the yield after it spreads the loads out at one per
		// frame.
		Instantiate(Resources.Load(sceneObjectNames[iObject]));
		yield return null;
	}
	
	IEnumerator LoadObjects()
	{
		foreach (GameObject g in sceneObjects)
		{
			if (debug)
				yield return StartCoroutine(WaitForButton("Load " + g.name));
			yield return StartCoroutine(LoadSingleObject(g));
		}
		
		if (sceneObjectNames.Length == 0)
		{
			if (debug)
				yield return StartCoroutine(WaitForButton("Destroy Scene Constructor"));
			Destroy(gameObject);
		}
		yield return null;
	}
	
	IEnumerator LoadSingleObject(GameObject g)
	{
		Instantiate(g);
		yield return null;
	}
	
	IEnumerator WaitForButton(string text)
	{
		waitForButton = true;
		debugLabel = text;
		// Polls once per frame until the OnGUI button clears the flag; the extra yield after the
		// loop adds one more frame before the next step.
		while (waitForButton)
			yield return null;
		yield return null;
	}
	
	void OnGUI()
	{
		if (debug)
		{
			// The area covers the whole screen, so the single button labelled with debugLabel sits
			// in a box at the top left.
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical("box");
			if (GUILayout.Button(debugLabel))
				waitForButton = false;
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}

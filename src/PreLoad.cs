using UnityEngine;
using UnityEngine.UI;

public class PreLoad : MonoBehaviour {
	void Awake()
	{
	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}

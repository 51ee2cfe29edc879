/*
 * Floats a sprite up two units at 1.5 units per second, about 1.33 s, while its alpha falls 0.75
 * per second to near zero; StartAnimation places it and starts the coroutine.
 */
using UnityEngine;
using System.Collections;

public class TimeBonus : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void StartAnimation(Vector2 pos)
	{
		transform.position = pos;
    	StartCoroutine(ShowTimeBonus());
	}
	
	private IEnumerator ShowTimeBonus()
	{
		float goalY = transform.position.y + 2;
		
		gameObject.SetActive(true);
	
		float speed = 1.5f;
		float alpha = 1;
		while(transform.position.y < goalY)
		{
			alpha -= Time.deltaTime * (speed / 2);
			transform.position += new Vector3(0, Time.deltaTime * speed, 0);
			GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
			yield return null;
		}
		
		Destroy(this);	
	}
}

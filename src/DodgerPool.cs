/*
 * Keeps a queue of reusable instances of one prefab, parked inactive under offScreenPosition.
 * Awake creates maxObjectsInPool of them. Dequeue adds a new one when the queue is empty, so it
 * never fails but the pool can outgrow the limit; the object it returns is still inactive for the
 * caller to set up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DodgerPool : MonoBehaviour {

	public GameObject prefab;
	public int maxObjectsInPool = 20;
	
	public Queue<GameObject> pool;
	
	public Transform offScreenPosition;
	
	void Awake()
	{
		pool = new Queue<GameObject>();
		for (int i = 0; i < maxObjectsInPool; i++)
		{
			CreateAndAddToPool();
		}
	}
	
	private void CreateAndAddToPool()
	{
		GameObject go = (GameObject) Instantiate(this.prefab, offScreenPosition.position, Quaternion.identity);
		Enqueue(go);
	}
	
	public void Enqueue(GameObject go)
	{
		go.SetActive(false);
		go.transform.parent = offScreenPosition;
		go.transform.position = offScreenPosition.position;
		pool.Enqueue(go);
	}
	
	public GameObject Dequeue()
	{
		if (pool.Count == 0)
			CreateAndAddToPool();
		
		return pool.Dequeue();
	}
}

/*
 * Pools components in a fixed array whose first `Count` slots are live. `Allocate` hands out the
 * next slot and instantiates the prefab under root only on first use of that slot. `Clean` swaps
 * every entry flagged `Deleted` past the live range, so its object is reused later instead of
 * destroyed.
 */
using UnityEngine;

public class ObjectSpawner<T> where T : MonoBehaviour, ObjectSpawner<T>.ISpawnable
{
	
	public interface ISpawnable
	{
		bool Deleted { get; set; }
	}
	
	private int _capacity;
	private GameObject _prefab;
	private int _last;
	private T[] _col;
	private Transform _root;
	
	public ObjectSpawner(int capacity, GameObject prefab, Transform root)
	{
		_last = 0;
		_root = root;
		_prefab = prefab;
		_capacity = capacity;
		_col = new T[capacity];
	}
	
	public T Allocate()
	{
		if(_last < _capacity) 
		{
			T spawnable = _col[_last];
			
			if(spawnable == null)
			{
				spawnable = newObject();
				_col[_last] = spawnable;
			}
			
			spawnable.Deleted = false;
			++_last;

			return spawnable;
		}
		
		// Le pool est plein on réutilise la première particule
		T element = _col[0];
		element.Deleted = false;
			
		return element;
	}
	
	public void Clean()
	{
		int i = 0;
		T[] p = _col;
		while(i < _last)
		{
			T part = p[i];
			
			if(part.Deleted)
			{
				--_last;
				
				if (_last > 0) {
					p[i] = p[_last];
					p[_last] = part;
				}
			}
			else
				++ i;
		}
	}
	
	public int Capacity { get { return _capacity; } }
	public int Count { get { return _last; } }
	public GameObject Prefab { get { return _prefab; } }
	
	private T newObject()
	{
		GameObject newObj = GameObject.Instantiate(_prefab) as GameObject;
		T spawnableObj = newObj.GetComponent<T>();
		
		newObj.name = _prefab.name;
		newObj.transform.parent = _root;
		
		spawnableObj.Deleted = true;
		
		return spawnableObj;
	}
	
}

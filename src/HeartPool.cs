/*
 * Pools two kinds of drop object, UIHeart and UICoin, whose prefabs are loaded from Resources in
 * Awake. For each type, objects holds the instances in use and pools holds deactivated ones ready
 * for reuse. Spawn takes one from the pool or instantiates a new one under this transform, then
 * calls Init on it. Despawn deactivates an object and moves it back to its pool. Any other type is
 * missing from all three dictionaries, so looking it up throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dropping Object 관리
/// </summary>
public class HeartPool : MonoBehaviour
{
	/// <summary>
	/// The instance.
	/// </summary>
	public static HeartPool Instance { get; private set; }

	/// <summary>
	/// 프리팹 리스트
	/// </summary>
	private Dictionary<System.Type, GameObject> prefabs = new Dictionary<System.Type, GameObject>();

	/// <summary>
	/// 생성된 객체 리스트
	/// </summary>
	private Dictionary<System.Type, List<UIDropObject>> objects = new Dictionary<System.Type, List<UIDropObject>>();

	/// <summary>
	/// 풀링된 객체 리스트
	/// </summary>
	private Dictionary<System.Type, List<UIDropObject>> pools = new Dictionary<System.Type, List<UIDropObject>>();

	/// <summary>
	/// 초기화
	/// </summary>
	private void Awake() {
		HeartPool.Instance = this;
		
		this.prefabs.Add(typeof(UIHeart), Resources.Load("Prefabs/UI/UIHeart") as GameObject);
		this.objects.Add(typeof(UIHeart), new List<UIDropObject>());
		this.pools.Add(typeof(UIHeart), new List<UIDropObject>());

		this.prefabs.Add(typeof(UICoin), Resources.Load("Prefabs/UI/UICoin") as GameObject);
		this.objects.Add(typeof(UICoin), new List<UIDropObject>());
		this.pools.Add(typeof(UICoin), new List<UIDropObject>());
	}

	/// <summary>
	/// 생성
	/// </summary>
	/// <returns>The spawn.</returns>
	public UIDropObject Spawn(System.Type type) {
		UIDropObject obj;
		List<UIDropObject> use = this.objects[type];
		List<UIDropObject> unuse = this.pools[type];
		// Pooled instances are reused first, taken from the front of the list; a new one is
		// instantiated only when the pool is empty.
		if (unuse.Count > 0) {
			obj = unuse[0];
			use.Add(obj);
			unuse.RemoveAt(0);
		} else {
			obj = (GameObject.Instantiate(this.prefabs[type]) as GameObject).GetComponent<UIDropObject>();
			obj.transform.SetParent(this.transform);
			use.Add(obj);
		}
		// Init is called on both reused and new objects.
		obj.Init();
		return obj;
	}

	/// <summary>
	/// 생성
	/// </summary>
	public void Spawn(double datepoint) {
		UIHeart obj = this.Spawn(typeof(UIHeart)) as UIHeart;
		// DatePoint is set after Init has run in the typed Spawn.
		obj.DatePoint = datepoint;
	}

	/// <summary>
	/// 삭제
	/// </summary>
	/// <param name="obj">Object.</param>
	public void Despawn(UIDropObject obj) {
		obj.gameObject.SetActive(false);
		// Both lists are keyed by the runtime type, so obj must be exactly UIHeart or UICoin for
		// the lookups to succeed.
		this.objects[obj.GetType()].Remove(obj);
		this.pools[obj.GetType()].Add(obj);
	}

	/// <summary>
	/// 전체 삭제
	/// </summary>
	public void DespawnAll() {
		List<UIDropObject> use = this.objects[typeof(UIHeart)];
		List<UIDropObject> unuse = this.pools[typeof(UIHeart)];
		// Only hearts are returned to the pool; active coins stay where they are.
		while (use.Count > 0) {
			UIHeart obj = use[0] as UIHeart;
			use.Remove(obj);
			unuse.Add(obj);
			obj.gameObject.SetActive(false);
		}
	}
}

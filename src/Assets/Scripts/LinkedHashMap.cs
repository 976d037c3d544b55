/*
 * Keeps key-value pairs in a Hashtable for lookup and a parallel ArrayList of keys that records
 * insertion order for index access.
 */
using System.Collections;

public class LinkedHashMap{
	private Hashtable hashTable;
	private ArrayList arrayList;

	public LinkedHashMap() {
		hashTable = new Hashtable();
		arrayList = new ArrayList();
	}

	/// <summary>
	/// Overwriting an existing key changes only its value and keeps its original position.
	/// </summary>
	public void Put(object ob_Key, object ob_Value) {
		if (hashTable.ContainsKey(ob_Key)) {
			hashTable[ob_Key] = ob_Value;
		} else {
			hashTable.Add(ob_Key, ob_Value);
			arrayList.Add(ob_Key);
		}
	}

	public object Get(object ob_Key) {
		return hashTable[ob_Key];
	}

	/// <summary>
	/// Throws for an index outside the key list, unlike Get, which returns null for a missing key.
	/// </summary>
	public object GetAt(int it_Index) {
		object ob_Key = arrayList[it_Index];
		return hashTable[ob_Key];
	}

	/// <summary>
	/// Returns the same list the map uses for order, not a copy.
	/// </summary>
	public ArrayList Keys() {
		return arrayList;
	}

	public ArrayList Velues() {
		ArrayList arrayVelues = new ArrayList();
		foreach (object e in arrayList) {
			arrayVelues.Add(hashTable[e]);
		}

		return arrayVelues;
	}

	public void Remove(object ob_Key) {
		hashTable.Remove(ob_Key);
		arrayList.Remove(ob_Key);
	}

	public void RemoveAt(int it_Index) {
		object ob_Key = arrayList[it_Index];
		hashTable.Remove(ob_Key);
		arrayList.RemoveAt(it_Index);
	}

	public bool ContainsKey(object ob_Key) {
		// Scans the key list linearly rather than using the hash lookup.
		return arrayList.Contains(ob_Key);
	}

	public bool ContainsValue(object ob_Value) {
		return hashTable.ContainsValue(ob_Value);
	}

	public bool ExistsAt(int it_Index) {
		return it_Index < arrayList.Count;
	}

	public int Count() {
		return arrayList.Count;
	}

	public void Clear() {
		arrayList.Clear();
		hashTable.Clear();
	}
}

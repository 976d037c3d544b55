/*
 * Passes the chosen variant to the animator, then destroys this object half a second later.
 */
using System.Collections;
using UnityEngine;

public class RainCircleControl : MonoBehaviour {
	//빗방울 자국 종류 (1, 2)
	public void setSort(int it_Sort) {
		GetComponent<Animator>().SetInteger("it_Sort", it_Sort);
		// Started by name, so renaming Remove without updating this string stops the removal.
		StartCoroutine("Remove");
	}
	IEnumerator Remove() {
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}

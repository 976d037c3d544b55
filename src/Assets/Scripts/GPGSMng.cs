/*
 * Declares an empty subclass of Singleton<GPGSMng>, adding no members of its own.
 */
using UnityEngine;
using UE = UnityEngine;

public class GPGSMng : Singleton<GPGSMng> {
}

/*
 * Relays animation events to delegates that other code assigns, so the clip's events reach whoever
 * currently handles this object's attack, crash and removal. Each public method calls its delegate
 * only when one is set, so an event with no handler does nothing. Assigning a field with =
 * replaces the earlier handler.
 */
using UnityEngine;

public class TransformControl : MonoBehaviour {

    public delegate void OnAttackStart();
    public delegate void OnAttackEffectStart();
    public delegate void OnAttackEffectFinish();
    public delegate void OnAttackFinish();
    public delegate void OnCrash();
    public delegate void OnRemove();

    public OnAttackStart onAttackStart;
    public OnAttackEffectStart onAttackEffectStart;
    public OnAttackEffectFinish onAttackEffectFinish;
    public OnAttackFinish onAttackFinish;
    public OnCrash onCrash;
    public OnRemove onRemove;

    public void AttackStart() {
        // The null check lets the clip fire this event before any handler has been assigned.
        if (onAttackStart != null) {
            onAttackStart();
        }
    }

    //공격 애니메이션 이벤트
    public void AttackEffectStart() {
        if (onAttackEffectStart != null) {
            onAttackEffectStart();
        }
    }

    public void AttackEffectFinish() {
        if (onAttackEffectFinish != null) {
            onAttackEffectFinish();
        }
    }

    public void AttackFinish() {
        if (onAttackFinish != null) {
            onAttackFinish();
        }
    }

    public void Crash() {
        if (onCrash != null) {
            onCrash();
        }
    }

    public void Remove() {
        if (onRemove != null) {
            onRemove();
        }
    }
}

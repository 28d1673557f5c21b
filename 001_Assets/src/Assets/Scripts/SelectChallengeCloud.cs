/*
 * A component whose LateUpdate body is empty, so it has no per-frame effect.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectChallengeCloud : MonoBehaviour
{
    public virtual void LateUpdate()
    {
    }
}

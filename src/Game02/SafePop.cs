/*
 * Adds nothing of its own; all behaviour comes from LockRotateBase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class SafePop : LockRotateBase {

    }
}

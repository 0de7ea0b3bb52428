/*
 * Caches the Reporter from the same GameObject in Awake and forwards every OnGUI pass to its
 * OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    private void Awake ()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    private void OnGUI ()
    {
        reporter.OnGUIDraw();
    }
}

/*
 * Tags an object with guide step names; Guide forwards a guided click only to an object whose list
 * contains the current step.
 */
using UnityEngine;

namespace Game
{
    public class GuideStep : MonoBehaviour
    {
        public string[] StepID;

        public bool IsHaveStep(string id)
        {
            for (int i = 0; i < StepID.Length; i++)
            {
                if (StepID[i] == id) return true;
            }

            return false;
        }

    }
}

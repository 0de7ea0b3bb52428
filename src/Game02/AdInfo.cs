/*
 * Serializable data holder; the flag starts true and both strings start empty.
 */
using UnityEngine;
using System;
namespace Game02 {
[Serializable]
    public class AdInfo	
	{
        public long time;
        public bool showInters=true;
        public string chinaView=string.Empty;
        public string moregame=string.Empty;
	}
}

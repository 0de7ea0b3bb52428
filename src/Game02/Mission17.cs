/*
 * Mission with no behaviour beyond what MissionBase provides.
 */
using DG.Tweening;

namespace Game02
{
    public class Mission17 : MissionBase
    {
        
    }
}

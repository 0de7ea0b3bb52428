/*
 * Third level: initialisation runs the base setup and then starts chat "3", and the next-level
 * button sends the game to index 3.
 */
using DG.Tweening;
using UnityEngine;

namespace Game02
{
    public class Mission3 : MissionBase
    {
        #region 初始化


        /// <summary>
        /// 关卡初始化函数
        /// </summary>
        /// <param name="Name">关卡名</param>
        public override void Init(MissionName Name)
        {
            base.Init(Name);
            Window_Chat.ChargeStartChat("3", true);
        }

        #endregion

        #region 下一关卡按钮步骤

        public void Btn_Next()
        {
            GameManager.Instance.GoTo(3, true);
        }
        #endregion
    }
}

/*
 * Pairs an array of tip costs with an array of tip name text IDs.
 */
using Game;
using UnityEngine;

namespace Scrpts.Game01
{
    // 提示消耗值
    public class TipConsume
    {
        public int[] m_TipConsumes;
        public string[] m_TipNamesID;
    }
}

/*
 * A colour-flood battle on a 14 by 14 grid built from m_map. The player owns a growing region that
 * starts at the top-left cell, and each colour button repaints that region and absorbs
 * neighbouring cells of the chosen colour. Newly absorbed cells are scored by colour, either
 * healing the left bar up to its maximum or damaging the right one, and every fourth pick costs
 * the left side 20. When the left reaches zero, the board restarts after a chat; when the right
 * reaches zero, GameOver saves the operation and restores the bag. Btn_Open and GameRest both
 * rebuild the board through initChunk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class PCM15Game : BagPopBase
    {
        public GameObject m_chunkObject;
        public GameObject m_chunkGroup;

        public Sprite[] m_chunkSprite;

        /// <summary>
        /// Every grid cell in row-major order; a cell's position in this list equals its colorId.
        /// </summary>
        private List<PCMChunkObject> m_chunkList = new List<PCMChunkObject>();
        /// <summary>
        /// The cells the player owns. Membership is tested by colorId through IsHaveChunkObject,
        /// and AddNowList adds each cell only once.
        /// </summary>
        private List<PCMChunkObject> m_nowChunkList = new List<PCMChunkObject>();

        /// <summary>
        /// A 14 × 14 grid stored row-major, so cell (i, j) is at i * column + j, and m_map must hold
        /// 196 entries.
        /// </summary>
        private const int row = 14;
        private const int column = 14;

        /// <summary>
        /// The colour the owned region had before the latest pick. ColorButton's column-0 pass
        /// reads it, then overwrites it with the new pick.
        /// </summary>
        public PCMChunkObject.PCM_CHUNK_COLOR_TYPE oneColor;

        public Image m_leftHaemalImage;
        public Image m_rightHaemalImage;

        private int m_leftHaemal;
        private int m_rightHaemal;

        private int m_leftMaxHaemal;
        private int m_rightMaxHaemal;

        /// <summary>
        /// Rounds left before the next 20-point penalty. Starting from 3, the fourth pick drops the
        /// count below zero and triggers the penalty.
        /// </summary>
        private const int m_roundMax = 3;
        private int m_round;

        public Text m_roundText;
        public Text m_leftHpText;
        public Text m_rightHpText;

        /// <summary>
        /// Each value is cast to PCM_CHUNK_COLOR_TYPE and also used as an index into m_chunkSprite,
        /// so both must cover every value that appears here.
        /// </summary>
        private int[] m_map = new int[]
        {
            5,2,0,2,1,3,5,5,1,5,1,0,3,1,
            2,3,3,3,0,0,4,5,4,0,2,2,5,1,0,4,
            5,0,1,2,3,1,1,0,2,2,4,1,0,1,0,2,
            1,0,2,5,3,3,0,0,1,0,2,4,0,1,5,2,
            1,1,0,0,4,0,4,4,5,0,4,3,2,2,4,1,
            2,3,2,0,4,4,5,1,2,2,0,2,5,3,0,3,
            3,0,4,2,2,2,5,2,5,1,1,5,2,0,5,3,
            1,0,4,2,5,2,0,4,4,2,3,5,3,3,4,1,
            3,4,3,4,2,0,4,3,2,3,0,1,1,5,5,0,
            2,0,1,4,1,3,1,1,0,3,0,3,1,0,0,2,
            2,0,4,3,1,5,4,1,4,3,1,1,5,5,5,3,
            1,2,3,5,2,0,3,4,5,5,3,2,5,4,5,3,
            5,3,4,2,5,4,
        };

        /// <summary>
        /// Resets both health values and the round count, destroys any cells from a previous game,
        /// then rebuilds all 196 cells with only cell 0 owned. The bag window is hidden here, so
        /// every restart hides it again.
        /// </summary>
        private void initChunk()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            bag.gameObject.SetActive(false);

            m_round = m_roundMax;
            m_leftHaemal = 100;
            m_rightHaemal = 160;
            m_leftMaxHaemal = m_leftHaemal;
            m_rightMaxHaemal = m_rightHaemal;
            oneColor = (PCMChunkObject.PCM_CHUNK_COLOR_TYPE)m_map[0];
            UpdateHaemal();
            UpdateRound();

            foreach (PCMChunkObject item in m_chunkList)
            {
                Destroy(item.gameObject);
            }
            m_chunkList.Clear();

            foreach (PCMChunkObject item in m_nowChunkList)
            {
                Destroy(item.gameObject);
            }
            m_nowChunkList.Clear();

            // Cells must be created in m_map order, because ColorButton finds neighbours purely by
            // list index, i * column + j, and colorId is set to that same index.
            for (int i = 0; i < m_map.Length; i++)
            {
                PCMChunkObject chunk = Instantiate(m_chunkObject).GetComponent<PCMChunkObject>();
                chunk.transform.SetParent(m_chunkGroup.transform);
                chunk.transform.localScale = Vector3.one;
                // m_isNew stays true until CalculateHpAttack has scored the cell once.
                chunk.m_isNew = true;
                // Cell 0 gets only its colour, no sprite, and it is the one cell placed in
                // m_nowChunkList as the starting region.
                if (i == 0)
                {
                    chunk.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)m_map[i]);
                }
                else
                {
                    chunk.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)m_map[i]);
                    chunk.SetImage(m_chunkSprite[m_map[i]]);
                }
                chunk.colorId = i;
                m_chunkList.Add(chunk);
                if (i == 0)
                {
                    m_nowChunkList.Add(chunk);
                }
            }
        }

        /// <summary>
        /// index must be a valid PCM_CHUNK_COLOR_TYPE value. The owned cells are recoloured first,
        /// then a single top-to-bottom, left-to-right pass absorbs cells of the new colour next to
        /// owned ones. Ownership is read from the list as it grows, so a cell absorbed earlier in
        /// the pass can let later cells in the same pass join.
        /// </summary>
        public void ColorButton(int index)
        {
            PCMChunkObject.PCM_CHUNK_COLOR_TYPE type = (PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index;
            foreach (PCMChunkObject item in m_nowChunkList)
            {
                item.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
            }
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column - 1; j++)
                {
                    PCMChunkObject fObject = m_chunkList[i * column + j];
                    PCMChunkObject eObject = m_chunkList[i * column + j + 1];
                    if (i == 0)//第一行需要判断不需要判断上边
                    {
                        // In row 0 only the rightward run counts: each pair joins while f is owned
                        // and e has the new colour. The first miss stops the row, so a gap ends
                        // growth along the top edge for this pick.
                        if (IsHaveChunkObject(fObject) && eObject.m_colorType == type)
                        {
                            fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                            eObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                            AddNowList(fObject);
                            AddNowList(eObject);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // a is the cell directly above f and b is the one to its left (there is
                        // none in column 0). f's row is extended only when one of them is already
                        // owned.
                        PCMChunkObject aObject = m_chunkList[(i - 1) * column + j];
                        PCMChunkObject bObject = null;
                        if (j > 0)
                        {
                            bObject = m_chunkList[i * column + j - 1];
                        }
                        if (IsHaveChunkObject(aObject) || bObject != null && IsHaveChunkObject(bObject))
                        {
                            // Scans right from j. While f is owned and cell n + 1 has the new
                            // colour, f and e join, plus the cell left of n and a when they
                            // already have the new colour. At the first cell that does not match,
                            // f joins if it has the new colour itself, and the scan ends.
                            for (int n = j; n < column - 1; n++)
                            {
                                PCMChunkObject nObject = m_chunkList[i * column + n + 1];
                                if (IsHaveChunkObject(fObject) && nObject.m_colorType == type)
                                {
                                    fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                    eObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                    AddNowList(fObject);
                                    AddNowList(eObject);
                                    if (n > 0)
                                    {
                                        PCMChunkObject mObject = m_chunkList[i * column + n - 1];
                                        if (mObject.m_colorType == type)
                                        {
                                            mObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                            AddNowList(mObject);
                                        }
                                    }
                                    if (aObject.m_colorType == type)
                                    {
                                        aObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                        AddNowList(aObject);
                                    }
                                }
                                else
                                {
                                    if (fObject.m_colorType == type)
                                    {
                                        fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                        AddNowList(fObject);
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        // Leftward run: while f and the cell above it are owned, cells of the new
                        // colour to the left of f join, stopping at the first one that differs.
                        for (int d = j - 1; d >= 0; d--)
                        {
                            PCMChunkObject dObject = m_chunkList[i * column + d];
                            if (IsHaveChunkObject(fObject) && IsHaveChunkObject(aObject) && dObject.m_colorType == type)
                            {
                                fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                dObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                AddNowList(dObject);
                                AddNowList(fObject);
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Upward run in column j, starting at f itself when t is 0: while f is
                        // owned, cells above it with the new colour join, stopping at the first
                        // one that differs.
                        for (int t = 0; t <= i; t++)
                        {
                            PCMChunkObject tObject = m_chunkList[(i - t) * column + j];
                            if (IsHaveChunkObject(fObject) && tObject.m_colorType == type)
                            {
                                fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                tObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                                AddNowList(tObject);
                                AddNowList(fObject);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // Column 0 has no left neighbour in the pass above, so it is joined here when the cell
            // to its right is owned and it shares either the previous or the new colour; the last
            // column, never checked downward above, joins below an owned cell of the new colour.
            for (int i = 0; i < row; i++)
            {
                PCMChunkObject fObject = m_chunkList[i * column];
                PCMChunkObject eObject = m_chunkList[i * column + 1];
                if (IsHaveChunkObject(eObject))
                {
                    if (fObject.m_colorType == oneColor || fObject.m_colorType == type)
                    {
                        fObject.SetType((PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index);
                        AddNowList(fObject);
                    }
                }
                PCMChunkObject lObject = m_chunkList[i * column + column - 1];
                if (i > 0 && IsHaveChunkObject(m_chunkList[(i - 1) * column + column - 1]) && lObject.m_colorType == type)
                {
                    AddNowList(lObject);
                }
            }

            // Every owned cell has its icon hidden, leaving only the tint set by SetType.
            foreach (PCMChunkObject item in m_nowChunkList)
            {
                item.SetHide();
            }

            oneColor = (PCMChunkObject.PCM_CHUNK_COLOR_TYPE)index;

            CalculateHpAttack();
        }

        /// <summary>
        /// Adds a cell only if no owned cell shares its colorId, so the many repeated calls in
        /// ColorButton add each cell once.
        /// </summary>
        private void AddNowList(PCMChunkObject cObject)
        {
            if (!IsHaveChunkObject(cObject))
            {
                m_nowChunkList.Add(cObject);
            }
        }

        /// <summary>
        /// Scores only cells with m_isNew set, then clears the flag so no cell scores twice. By now
        /// every owned cell has the picked colour, so the score is that colour's weight times the
        /// number of new cells. For example, picking green with 4 new cells heals 8, picking blue
        /// with 5 new cells deals 15, and a chocolate pick scores nothing. On the first pick, cell
        /// 0 also counts as new.
        /// </summary>
        private void CalculateHpAttack()
        {
            int add = 0;
            int desc = 0;
            foreach (PCMChunkObject item in m_nowChunkList)
            {
                if (item.m_isNew)
                {
                    if (item.m_colorType == PCMChunkObject.PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_RED)
                    {
                        add += 1;
                    }
                    else if (item.m_colorType == PCMChunkObject.PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_GREEN)
                    {
                        add += 2;
                    }
                    else if (item.m_colorType == PCMChunkObject.PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_PINK)
                    {
                        desc += 1;
                    }
                    else if (item.m_colorType == PCMChunkObject.PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_YELLOW)
                    {
                        desc += 2;
                    }
                    else if (item.m_colorType == PCMChunkObject.PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_BLUE)
                    {
                        desc += 3;
                    }
                    item.m_isNew = false;
                }
            }
            // Healing is capped at the left maximum before the round penalty is applied, and both
            // sides are then clamped at zero.
            m_round -= 1;
            m_leftHaemal += add;
            if (m_leftHaemal > m_leftMaxHaemal)
            {
                m_leftHaemal = m_leftMaxHaemal;
            }
            m_rightHaemal -= desc;
            // Worked case: with the left at 10 and no healing, the fourth pick drops it to -10,
            // which is clamped to 0 and leads to the retry chat.
            if (m_round < 0)
            {
                m_round = m_roundMax;
                m_leftHaemal -= 20;
            }
            if (m_leftHaemal < 0)
            {
                m_leftHaemal = 0;
            }
            if (m_rightHaemal < 0)
            {
                m_rightHaemal = 0;
            }
            UpdateHaemal();
            UpdateRound();

            // The left side is tested first, so if both sides reach zero on the same pick, the
            // board restarts instead of winning.
            if (m_leftHaemal <= 0)
            {
                //重来~
                Window_Chat.ChargeStartChat(ChatName.PCM15_4, false);
                Window_Chat.SetFinishCallBack(() =>
                {
                    initChunk();
                });
            }
            else if (m_rightHaemal <= 0)
            {
                //赢了~
                GameOver();
            }
        }

        /// <summary>
        /// A linear search by colorId, which is the cell's grid index, rather than by reference.
        /// </summary>
        private bool IsHaveChunkObject(PCMChunkObject cObject)
        {
            foreach (PCMChunkObject item in m_nowChunkList)
            {
                if (item.colorId == cObject.colorId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each open rebuilds the board from m_map, so progress is not kept between openings.
        /// </summary>
        public override void Btn_Open()
        {
            base.Btn_Open();
            initChunk();
        }

        public void GameRest()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            initChunk();
        }

        /// <summary>
        /// Saving PCM15PlayGame stops Mission15 from replaying its intro. After the win chat, the
        /// popup closes, the bag and common prompt that Mission15 hid come back, and a closing chat
        /// starts.
        /// </summary>
        public void GameOver()
        {
            GameDataManager.SaveOperationData(OperationName.PCM15PlayGame);
            SoundManager.Instance.PlayEffect(SoundName.pc_boxing);
            Window_Chat.ChargeStartChat(ChatName.PCM15_2, false);
            Window_Chat.SetFinishCallBack(() =>
            {
                Btn_Close();
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.gameObject.SetActive(true);
                Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                common.ShowPrompt();
                Window_Chat.ChargeStartChat(ChatName.PCM15_3, false);
            });
        }

        /// <summary>
        /// Skipping costs 2 gold. With less than that, the not-enough-gold window opens and the
        /// game keeps running.
        /// </summary>
        public void GameSkip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (GameDataManager.Gold < 2)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                return;
            }
            GameDataManager.Gold -= 2;
            GameOver();
        }

        /// <summary>
        /// Bars are 162 units wide at full health and scale linearly, so the right side at 80 of
        /// 160 gives a width of 81.
        /// </summary>
        private void UpdateHaemal()
        {
            m_leftHaemalImage.rectTransform.sizeDelta = new Vector2((float)m_leftHaemal / (float)m_leftMaxHaemal * 162, m_leftHaemalImage.rectTransform.sizeDelta.y);
            m_rightHaemalImage.rectTransform.sizeDelta = new Vector2((float)m_rightHaemal / (float)m_rightMaxHaemal * 162, m_rightHaemalImage.rectTransform.sizeDelta.y);
            m_leftHpText.text = m_leftHaemal + "/" + m_leftMaxHaemal;
            m_rightHpText.text = m_rightHaemal + "/" + m_rightMaxHaemal;
        }

        private void UpdateRound()
        {
            // The text for key "127" has its [num] placeholder replaced by the number of rounds
            // left.
            m_roundText.text = LanguageManager.Instance.GetText("127").Replace("[num]", m_round.ToString());
        }
    }
}

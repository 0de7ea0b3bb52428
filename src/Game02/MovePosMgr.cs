/*
 * Runs a board puzzle on a UI canvas. The player's image steps between numbered points, and two of
 * those points hold a bottle that can be thrown so that three enemies react to the noise. Each
 * point is an entry of m_IClickPos, addressed by an int id. Each entry lists the points you can
 * walk to from it (m_PointIdICanMove) and the points within throw or hearing range of it
 * (m_MyAroundPointId). IClickPoint is the single entry for player input: it moves the player or
 * throws, then SubsequentMove and EnemyMove advance the enemies, and a shared position and sight
 * check calls YouLost. All game state lives in the fields below, and YouLost's finish callback and
 * IResetGame both put it back to the start layout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Every public array is indexed by point id or bottle number and must be filled in the
    /// Inspector. Update reads m_IClickPosImage up to index 11, and m_BottleGoPoint is indexed by
    /// the ids of nearby points.
    /// </summary>
    public class MovePosMgr : MonoBehaviour
    {
        /// <summary>
        /// The player's image. MoveToPoint tweens it to m_IClickPos[id] whenever id changes.
        /// </summary>
        public Image Role;

        /// <summary>
        /// 点击的位置图片数组/红蓝位置是一张图片
        /// </summary>
        public PointAroundMe[] m_IClickPos;

        /// <summary>
        /// Images that spin in Update to mark where the player can walk. The index is the point id,
        /// and m_RotateControl at the same index turns the spin on.
        /// </summary>
        public Image[] m_IClickPosImage;

        /// <summary>
        /// Throw-target markers, indexed by point id. They are shown and pulsed only while a throw
        /// is pending, then hidden and their tweens killed.
        /// </summary>
        public Image[] m_BottleGoPoint;

        /// <summary>
        /// The two throwable bottles. At the start and on every reset they are placed on points 3
        /// and 5, so bottle 1 belongs to point 3 and bottle 2 to point 5.
        /// </summary>
        public Image m_Bottle1;
        public Image m_Bottle2;
        /// <summary>
        /// Index 0 is the broken sprite for bottle 1 and index 1 is the one for bottle 2. They are
        /// shown on landing and hidden on reset.
        /// </summary>
        public Image[] m_BottleBroken;

        /// <summary>
        /// Index 0 and 1 go with bottle 1 and bottle 2. Each is faded out 1 second after its bottle
        /// lands, and the reset scales it back to 1 and shows it again.
        /// </summary>
        public Image[] m_SoundEffect;

        /// <summary>
        /// Enemy images and their light cones. The light's local z rotation is set to point toward
        /// the enemy's current CanSee point, as a visual only; the game logic never reads the
        /// light.
        /// </summary>
        public Image m_enemy1;
        public Image m_enemy1Light;
        public Image m_enemy2;
        public Image m_enemy2Light;
        public Image m_enemy3;
        public Image m_enemy3Light;

        /// <summary>
        /// Every clickable point button. IClickPoint turns raycastTarget off on all of them at
        /// once, and SetButton turns it back on after a delay, so no click can land while tweens
        /// run.
        /// </summary>
        public Image[] m_MyBotton;

        /// <summary>
        /// Non-null means throw mode: the player is on an unbroken bottle's point and the next
        /// click picks a landing point. Only its nullness is ever read; the landing checks use
        /// m_IClickPos[id].m_MyAroundPointId directly.
        /// </summary>
        private int[] m_ThrowTargets;

        /// <summary>
        /// Set true once a bottle's throw sequence ends. While false, standing on that bottle's
        /// point turns off walk highlights (ResetRotate) and starts throw mode (IClickPoint).
        /// </summary>
        private bool Bottle1Break = false;
        private bool Bottle2Break = false;

        /// <summary>
        /// Enemy positions as point ids. Hearing moves and SubsequentMove step them by exactly ±1,
        /// so neighbouring ids are treated as neighbouring places on a line.
        /// </summary>
        private int enemy1Pos = 7;//1号敌人位置
        private int enemy2Pos = 9;//2号敌人位置
        private int enemy3Pos = 11;//3号敌人位置

        /// <summary>
        /// The single point each enemy watches. The player loses on standing here or on an enemy's
        /// point. It is always set to one past the position in the direction the enemy last faced,
        /// for example position 6 walking down gives 5.
        /// </summary>
        private int enemy1CanSee = 6;
        private int enemy2CanSee = 8;
        private int enemy3CanSee = 10;

        /// <summary>
        /// The landing point an enemy heard. SubsequentMove keeps stepping the enemy toward it, one
        /// step per player move, until the enemy reaches it.
        /// </summary>
        private int enemy1wantto;
        private int enemy2wantto;
        private int enemy3wantto;

        /// <summary>
        /// Once true, an enemy keeps walking toward its wantto point on every later player move.
        /// Only the reset code sets it back to false.
        /// </summary>
        private bool enemy1hear = false;
        private bool enemy2hear = false;
        private bool enemy3hear = false;

        /// <summary>
        /// True when an enemy has reached the last landing point or has not yet heard it.
        /// IDropBottle clears all three before each EnemyMove, so each throw is judged afresh.
        /// </summary>
        private bool Is1Arrived = false;
        private bool Is2Arrived = false;
        private bool Is3Arrived = false;

        /// <summary>
        /// The player's current point id. It starts at 2, and the reset code also puts it back to
        /// 2.
        /// </summary>
        private int id = 2;//主角位置
        /// <summary>
        /// One flag per point id, 0 to 11. ResetRotate only sets flags and never clears them, so
        /// StopRotate must run first whenever the set of reachable points changes.
        /// </summary>
        private bool[] m_RotateControl = new bool[12];

        /// <summary>
        /// The next-level button. It can only be clicked once the door tween in OpenTheDoorBut has
        /// finished; the reset code disables it again.
        /// </summary>
        public Image GoNextLevel;
        public Image m_Door;

        /// <summary>
        /// Goes up by 20 each frame modulo 360. It only scales the rotation axis passed in Update,
        /// not the angle.
        /// </summary>
        private int x;
        /// <summary>
        /// Parent objects of the three enemy lights. Awake swings each of them back and forth
        /// forever.
        /// </summary>
        public GameObject m_Light1Father;
        public GameObject m_Light2Father;
        public GameObject m_Light3Father;

        /// <summary>
        /// Holds only bottle 1's throw sequence, so that IResetGame can kill it mid-flight.
        /// </summary>
        private Sequence bottleseq;

        /// <summary>
        /// Break animations for bottle 1 and bottle 2. Each is played forward on landing, paused
        /// when its sequence ends, and rewound on reset.
        /// </summary>
        public DOTweenAnimation m_Animation1;
        public DOTweenAnimation m_Animation2;

        /// <summary>
        /// The game-over overlay. GameOver shows it and makes it catch clicks, and TouchShadow
        /// hides it.
        /// </summary>
        public Image m_ShadowImage;
        public Text m_GameOverText;

        /// <summary>
        /// Lights up the walkable points around the start point 2 and starts the idle sway of the
        /// enemy lights.
        /// </summary>
        private void Awake()
        {
            ResetRotate();
            // Tweens z to -6 over 1 second with Yoyo looping, -1 meaning endless. The light swings
            // linearly between its starting rotation and -6.
            m_Light1Father.transform.DORotate(new Vector3(0, 0, -6), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            m_Light2Father.transform.DORotate(new Vector3(0, 0, -6), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            m_Light3Father.transform.DORotate(new Vector3(0, 0, -6), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Marks every point the player can walk to from id as spinning. On a bottle point whose
        /// bottle is still whole it marks nothing, because that click will be a throw, not a walk.
        /// </summary>
        private void ResetRotate()
        {
            // For example, on point 3 before bottle 1 breaks, the method returns with every flag
            // still false from the StopRotate before it. Bottle1Fall calls this again once
            // Bottle1Break is true.
            if (id == 3 && !Bottle1Break)
            {
                return;
            }
            if (id == 5 && !Bottle2Break)
            {
                return;
            }
            // Each id in m_PointIdICanMove must be below 12, the length of m_RotateControl.
            for (int i = 0; i < m_IClickPos[id].m_PointIdICanMove.Length; i++)
            {
                m_RotateControl[m_IClickPos[id].m_PointIdICanMove[i]] = true;
            }
        }


        /// <summary>
        /// Spins every flagged point image 2 degrees per frame, so the speed follows the frame
        /// rate. There is one hand-written block per index, 0 to 11.
        /// </summary>
        private void Update()
        {
            // Keeps x inside 0..359 so the axis vector built from it stays small.
            x = (x + 20) % 360;
            
            if (m_RotateControl[0])
            {

                // Transform.Rotate(axis, angle) turns by 2 degrees about the vector (0, 0, x). For
                // any positive x that is the z axis, so the image spins in the canvas plane.
                m_IClickPosImage[0].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            if (m_RotateControl[1])
            {
                m_IClickPosImage[1].transform.Rotate(new Vector3(0, 0, x), 2);
            }

            
            if (m_RotateControl[2])
            {
                
                m_IClickPosImage[2].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            
            if (m_RotateControl[3])
            {
                m_IClickPosImage[3].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            
            if (m_RotateControl[4])
            {
                m_IClickPosImage[4].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            
            if (m_RotateControl[5])
            {
                m_IClickPosImage[5].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            
            if (m_RotateControl[6])
            {

                m_IClickPosImage[6].transform.Rotate(new Vector3(0, 0, x), 2);

            }

            if (m_RotateControl[7])
            {
                m_IClickPosImage[7].transform.Rotate(new Vector3(0, 0, x), 2);
            }

            if (m_RotateControl[8])
            {
                m_IClickPosImage[8].transform.Rotate(new Vector3(0, 0, x), 2);
            }

            if (m_RotateControl[9])
            {
                m_IClickPosImage[9].transform.Rotate(new Vector3(0, 0, x), 2);
            }

            if (m_RotateControl[10])
            {
                m_IClickPosImage[10].transform.Rotate(new Vector3(0, 0, x), 2);
            }
            if (m_RotateControl[11])
            {
                m_IClickPosImage[11].transform.Rotate(new Vector3(0, 0, x), 2);
            }
        }

        /// <summary>
        /// Clears every spin flag. It is called before ResetRotate so that points near the old
        /// position stop spinning.
        /// </summary>
        private void StopRotate()
        {
            for (int i = 0; i < m_RotateControl.Length; i++)
            {
                m_RotateControl[i] = false;
            }
        }




        /// <summary>
        /// Sets every throw marker back to a scale of 1.05. IClickPoint calls it in throw mode next
        /// to the code that kills the markers' pulse tweens.
        /// </summary>
        public void SetLightScale()
        {
            for (int i = 0; i < m_BottleGoPoint.Length; i++)
            {
                m_BottleGoPoint[i].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
        }
        /// <summary>
        /// 点击触发的方法
        /// </summary>
        public void IClickPoint(int index)
        {
            // Called by a point button with that point's id. In walk mode it moves the player to a
            // neighbouring point. In throw mode, entered by walking onto a bottle's point, it
            // throws that bottle at a point in range. Either way it ends with the shared caught
            // check.
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Clicking your own point does nothing, and buttons stay enabled because this returns
            // before they are turned off.
            if (id == index)
            {
                return;
            }
            // Locks all buttons now. The Invoke of SetButton below re-enables them after 0.6 s in
            // walk mode or 2.5 s in throw mode, even if the click matched no point.
            for (int i = 0; i < m_MyBotton.Length; i++)
            {
                m_MyBotton[i].raycastTarget = false;
            }
            // Walk mode. The click counts only if index is in the current point's walk list; any
            // other index changes nothing but the button lock.
            if (m_ThrowTargets == null)
            {
                for (int i = 0; i < m_IClickPos[id].m_PointIdICanMove.Length; i++)
                {
                    if (index == m_IClickPos[id].m_PointIdICanMove[i])
                    {
                        // id is updated before the tween starts, so the caught check at the end of
                        // this method already sees the new point.
                        id = index;
                        // Stepping onto point 3 with bottle 1 whole starts throw mode. Every point
                        // in range is shown as a pulsing target, except points where an enemy
                        // stands.
                        if (index == 3 && !Bottle1Break)
                        {
                            m_ThrowTargets = m_IClickPos[index].m_MyAroundPointId;
                            for (int j = 0; j < m_IClickPos[3].m_MyAroundPointId.Length; j++)
                            {
                                // The same enemy points are refused again in the throw branch, so
                                // a hidden marker cannot be thrown at by clicking its button.
                                if (m_IClickPos[3].m_MyAroundPointId[j] == enemy1Pos || m_IClickPos[3].m_MyAroundPointId[j] == enemy2Pos || m_IClickPos[3].m_MyAroundPointId[j] == enemy3Pos)
                                    continue;
                                m_BottleGoPoint[m_IClickPos[3].m_MyAroundPointId[j]].gameObject.SetActive(true);
                                // Pulses between the marker's current scale and 0.9 once per
                                // second, forever, until the throw branch calls DOKill on it.
                                m_BottleGoPoint[m_IClickPos[3].m_MyAroundPointId[j]].transform.DOScale(new Vector3(0.9f, 0.9f, 1), 1).SetLoops(-1, LoopType.Yoyo);

                            }
                        }
                        else if (index == 5 && !Bottle2Break)
                        {

                            m_ThrowTargets = m_IClickPos[index].m_MyAroundPointId;
                            for (int j = 0; j < m_IClickPos[5].m_MyAroundPointId.Length; j++)
                            {
                                if (m_IClickPos[5].m_MyAroundPointId[j] == enemy1Pos || m_IClickPos[5].m_MyAroundPointId[j] == enemy2Pos || m_IClickPos[5].m_MyAroundPointId[j] == enemy3Pos)
                                    continue;
                                m_BottleGoPoint[m_IClickPos[5].m_MyAroundPointId[j]].gameObject.SetActive(true);
                                m_BottleGoPoint[m_IClickPos[5].m_MyAroundPointId[j]].transform.DOScale(new Vector3(0.9f, 0.9f, 1), 1).SetLoops(-1, LoopType.Yoyo);

                            }
                        }


                        // StopRotate runs right away so the old highlights stop. ResetRotate is
                        // delayed 0.5 s to match the 0.5 s move tween, so the new highlights start
                        // as the player lands.
                        MoveToPoint(Role, id);
                        StopRotate();

                        Invoke("ResetRotate", 0.5f);

                        // Every real step also moves each enemy that has heard a bottle one point
                        // closer to it, before the caught check below.
                        SubsequentMove();
                        // Reaching point 9 opens the door to the next level.
                        if (id == 9)
                        {
                            OpenTheDoorBut();
                        }

                    }
                }

                // Queued even if no neighbour matched, so a click on a point you can't reach still
                // unlocks the buttons.
                Invoke("SetButton", 0.6f);

            }
            else
            {
                // Throw mode. id is 3 or 5 here, and the loop looks for index among the points in
                // range of the current point.
                for (int i = 0; i < m_IClickPos[id].m_MyAroundPointId.Length; i++)
                {
                    // The landing point must not hold an enemy. When a landing is accepted,
                    // Bottle1Fall or Bottle2Fall runs once, since each id appears once in the
                    // list.
                    if (index == m_IClickPos[id].m_MyAroundPointId[i]
                        && index != enemy1Pos
                        && index != enemy2Pos
                        && index != enemy3Pos
                        )
                    {
                        //进行投掷
                        if (id == 3)
                        {
                            // Any throw made from a point other than 3 is treated as bottle 2 by
                            // the else branch. Throw mode can only start on 3 or 5.
                            Bottle1Fall(index);
                            for (int j = 0; j < m_BottleGoPoint.Length; j++)
                            {
                                m_BottleGoPoint[j].gameObject.SetActive(false);
                                // Kills the pulse tweens so they stop rescaling the markers after
                                // they are hidden.
                                m_BottleGoPoint[j].transform.DOKill();
                            }
                        }
                        else
                        {
                            Bottle2Fall(index);
                            for (int j = 0; j < m_BottleGoPoint.Length; j++)
                            {
                                m_BottleGoPoint[j].gameObject.SetActive(false);
                                m_BottleGoPoint[j].transform.DOKill();
                            }
                        }

                        // Catches the case where an enemy already stands on the player's point
                        // while the throw happens.
                        if (id == enemy1Pos
                            || id == enemy2Pos
                            || id == enemy3Pos
                            )
                        {
                            Debug.Log("你输了");
                            Invoke("YouLost", 0.6f);
                        }

                    }
                    // Runs on every pass of the loop, match or not, so all markers end at scale
                    // 1.05.
                    SetLightScale();

                }
                // The 2.5 s lock outlasts the throw sequence, which is 0.5 s flight, 1 s wait and
                // 0.3 s fade, so enemies have reacted before the next click.
                Invoke("SetButton", 2.5f);
            }
            // The player loses on sharing a point with an enemy or standing on any enemy's watched
            // point. YouLost runs after 0.6 s so the move tween can finish first.
            if (id == enemy1Pos
                            || id == enemy2Pos
                            || id == enemy3Pos
                            || id == enemy1CanSee
                            || id == enemy2CanSee
                            || id == enemy3CanSee
                            )
            {
                Debug.Log("你输了");
                Invoke("YouLost", 0.6f);
            }

        }


        /// <summary>
        /// 让对应图片移动到目标位置
        /// </summary>
        private void MoveToPoint(Image a, int i)
        {
            // Tweens any image to the local position of point i's m_MyPoint over 0.5 s. The
            // player, enemies and bottles all move this way.
            a.transform.DOLocalMove(m_IClickPos[i].m_MyPoint.localPosition, 0.5f);

        }



        /// <summary>
        /// Makes every point button clickable again. It is only ever called through Invoke from
        /// IClickPoint.
        /// </summary>
        private void SetButton()
        {
            for (int i = 0; i < m_MyBotton.Length; i++)
            {
                m_MyBotton[i].raycastTarget = true;
            }
        }


        /// <summary>
        /// 1号瓶子的下降
        /// </summary>
        private void Bottle1Fall(int a)
        {
            // Flies bottle 1 to point a, breaks it, fades its effect, and only then lets enemies
            // react. The sequence is kept in bottleseq so IResetGame can stop it.
            bottleseq = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.Throw);
            bottleseq.Append(m_Bottle1.transform.DOLocalMove(m_IClickPos[a].m_MyPoint.localPosition, 0.5f));
            // Runs at the end of the 0.5 s flight: it swaps the bottle for its broken sprite and
            // starts the break animation.
            bottleseq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.BottleBroken);
                m_BottleBroken[0].Show();
                m_Bottle1.Hide();
                m_Animation1.DOPlayForward();
            });
            // The 1 s wait lets the break animation play before the fade.
            bottleseq.AppendInterval(1);
            bottleseq.Append(m_SoundEffect[0].DOFade(0, 0.3f));
            // Runs about 1.8 s after the throw. The bottle is marked broken and throw mode ends
            // before enemies move, so ResetRotate can highlight the walkable points around 3
            // again.
            bottleseq.AppendCallback(() =>
            {
                m_Animation1.DOPause();
                Bottle1Break = true;
                m_ThrowTargets = null;
                // Clears the arrived flags first, so EnemyMove judges every enemy against the new
                // landing point.
                IDropBottle();
                // Enemies react to where the bottle landed, not to where the player stands.
                EnemyMove(a);

                // No StopRotate here: every flag is still false from the move onto point 3.
                ResetRotate();

            });


        }

        /// <summary>
        /// 2号瓶子的下降
        /// </summary>
        private void Bottle2Fall(int b)
        {
            // Works the same as Bottle1Fall but for bottle 2 from point 5. The sequence is kept
            // only in a local variable, so IResetGame's bottleseq.Kill does not reach it.
            Sequence seq = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.Throw);
            seq.Append(m_Bottle2.transform.DOLocalMove(m_IClickPos[b].m_MyPoint.localPosition, 0.5f));
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.BottleBroken);
                m_BottleBroken[1].Show();
                m_Bottle2.Hide();
                m_Animation2.DOPlayForward();

            });
            seq.AppendInterval(1);
            seq.Append(m_SoundEffect[1].DOFade(0, 0.3f));
            seq.AppendCallback(() =>
            {
                m_Animation2.DOPause();
                Bottle2Break = true;
                m_ThrowTargets = null;
                IDropBottle();
                EnemyMove(b);
                ResetRotate();
            });


        }


        /// <summary>
        /// 敌人要走的路线
        /// </summary>
        private void EnemyMove(int a)
        {
            // Handles each enemy in turn, 1, 2 and then 3. An enemy on a point one walking step
            // from the landing point a goes straight to a and is marked arrived. Otherwise, if it
            // is within hearing range (a's m_MyAroundPointId), it takes one step toward a and
            // keeps walking in later SubsequentMove calls.
            for (int j = 0; j < m_IClickPos[a].m_PointIdICanMove.Length; j++)
            {

                if (enemy1Pos == m_IClickPos[a].m_PointIdICanMove[j])
                {
                    Debug.Log("1号敌人在掉落点附近");
                    // Coming from a higher id, the enemy faces down, so it watches a-1. For
                    // example, an enemy at 7 with a landing at 6 goes to 6 and watches 5.
                    if (enemy1Pos > a)
                    {
                        enemy1CanSee = a - 1;
                        if (a > 6 && a <= 9)
                        {
                            m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                        }
                        // A value of a inside 7..9 keeps the 180 set just above. Cases 4 to 6
                        // override it, and any other a leaves the light where it was.
                        switch (a)
                        {
                            case 6:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 5:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 4:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                        }
                    }
                    else if (enemy1Pos < a)
                    {
                        // Coming from a lower id, the enemy faces up and watches a+1.
                        enemy1CanSee = a + 1;
                        if (a >= 6 && a <= 9)
                        {
                            m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }
                        switch (a)
                        {

                            case 6:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                                break;
                            case 7:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                            case 10:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;

                        }
                    }

                    // The position is set at once, not when the 0.5 s tween ends, so the caught
                    // check at the end of this method uses the new point.
                    MoveToPoint(m_enemy1, a);
                    enemy1Pos = a;
                    Is1Arrived = true;
                    break;


                }
            }
            // Only an enemy that did not walk straight to the landing point checks whether it
            // heard it.
            if (Is1Arrived == false)
            {
                for (int j = 0; j < m_IClickPos[a].m_MyAroundPointId.Length; j++)
                {
                    // For a hit, the enemy takes one step toward a. For example, if it is at 9 and
                    // a is 6, the position becomes 8 and wantto becomes 6.
                    if (enemy1Pos == m_IClickPos[a].m_MyAroundPointId[j])
                    {
                        Debug.Log("1号听到了");
                        Is1Arrived = false;
                        enemy1hear = true;
                        enemy1wantto = a;
                        Debug.Log("敌人1号要去" + a);
                        // Stepping up from 4 onto 5 turns the light to 180 right away. The
                        // callback below sets it again after the move.
                        if (enemy1Pos < enemy1wantto)
                        {
                            enemy1Pos++;
                            if (enemy1Pos == 5)
                            {
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                            }
                        }
                        else
                        {
                            enemy1Pos--;
                        }


                        // For enemy 1, CanSee and the light are only set once the 0.5 s step tween
                        // ends. That is why the callback runs its own caught check.
                        Sequence seq = DOTween.Sequence();
                        if (enemy1Pos == 7 && enemy1Pos > enemy1wantto)
                        {
                            m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                        }
                        seq.Append(m_enemy1.transform.DOLocalMove(m_IClickPos[enemy1Pos].m_MyPoint.localPosition, 0.5f));
                        // Runs once the step tween has ended.
                        seq.AppendCallback(() =>
                        {

                            // The facing comes from where the enemy is going. At or below the
                            // target it faces up and watches position+1; otherwise it faces down
                            // and watches position-1. For example, an enemy at 6 heading for 4
                            // watches 5 and turns to 270.
                            if (enemy1Pos <= enemy1wantto)
                            {


                                enemy1CanSee = enemy1Pos + 1;
                                Debug.Log("敌人1要去大位置");

                                switch (enemy1Pos)
                                {
                                    case 6:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        break;
                                    case 5:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                                        break;
                                    case 3:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                        break;
                                    case 2:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                                        break;
                                }
                            }
                            else
                            {
                                enemy1CanSee = enemy1Pos - 1;
                                Debug.Log("敌人1要去小位置");

                                switch (enemy1Pos)
                                {
                                    case 6:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                        break;
                                    case 5:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        break;
                                    case 3:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                        break;
                                    case 2:
                                        m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                        break;
                                }
                            }




                            // This check uses enemy 1's new sight, which the check at the end of
                            // EnemyMove could not see yet because that runs before this callback.
                            if (id == enemy1Pos
                            || id == enemy2Pos
                            || id == enemy3Pos
                            || id == enemy1CanSee
                            || id == enemy2CanSee
                            || id == enemy3CanSee
                            )
                            {
                                Debug.Log("你输了");
                                Debug.Log(enemy1CanSee + " " + enemy2CanSee + " " + enemy3CanSee + "    ");
                                Invoke("YouLost", 0.6f);
                            }



                        });
                        break;

                    }

                }
            }


            // Enemy 2 uses the same two-step test as enemy 1, but on a direct move it always
            // watches a-1, whichever side it came from.
            for (int j = 0; j < m_IClickPos[a].m_PointIdICanMove.Length; j++)
            {

                if (enemy2Pos == m_IClickPos[a].m_PointIdICanMove[j])
                {
                    Debug.Log("2号敌人在掉落点附近");
                    // For example, a landing at 10 with enemy 2 next to it puts the enemy on 10,
                    // watching 9, with its light turned to 270.
                    enemy2CanSee = a - 1;
                    if (a == 10)
                    {
                        m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                    }
                    MoveToPoint(m_enemy2, a);
                    enemy2Pos = a;
                    Is2Arrived = true;
                    break;


                }
            }
            if (Is2Arrived == false)
            {
                // Enemy 2's hearing step changes its position and sight at once and does not set
                // the light.
                for (int j = 0; j < m_IClickPos[a].m_MyAroundPointId.Length; j++)
                {
                    if (enemy2Pos == m_IClickPos[a].m_MyAroundPointId[j])
                    {
                        Debug.Log("2号听到了" + "   位置是：" + a);
                        Is2Arrived = false;
                        enemy2hear = true;
                        enemy2wantto = a;
                        Debug.Log("敌人2号要去" + a);
                        // Sight is set from the new position, one step on in the direction walked.
                        if (enemy2Pos < enemy2wantto)
                        {
                            enemy2Pos++;
                            enemy2CanSee = enemy2Pos + 1;
                        }
                        else
                        {
                            enemy2Pos--;
                            enemy2CanSee = enemy2Pos - 1;
                        }
                        MoveToPoint(m_enemy2, enemy2Pos);
                        break;

                    }
                }
            }


            // Enemy 3 follows the same rules as enemy 2: a direct move to the landing point always
            // watches a-1.
            for (int j = 0; j < m_IClickPos[a].m_PointIdICanMove.Length; j++)
            {
                if (enemy3Pos == m_IClickPos[a].m_PointIdICanMove[j])
                {
                    // Set before the move, and the light is not turned on this branch.
                    enemy3CanSee = a - 1;
                    Debug.Log("3号敌人在掉落点附近");
                    MoveToPoint(m_enemy3, a);
                    enemy3Pos = a;
                    Is3Arrived = true;
                    break;


                }
            }
            if (Is3Arrived == false)
            {
                for (int j = 0; j < m_IClickPos[a].m_MyAroundPointId.Length; j++)
                {
                    if (enemy3Pos == m_IClickPos[a].m_MyAroundPointId[j])
                    {
                        Debug.Log("3号听到了");
                        Is3Arrived = false;
                        enemy3hear = true;
                        enemy3wantto = a;
                        Debug.Log("敌人3号要去" + a);
                        // On the way up, steps that land on 3, 4 or 5 turn the light. On the way
                        // down only the position and sight change.
                        if (enemy3Pos < enemy3wantto)
                        {
                            enemy3Pos++;
                            enemy3CanSee = enemy3Pos + 1;


                            // These turns happen at once, before the 0.5 s move tween ends.
                            switch (enemy3Pos)
                            {
                                case 3:
                                    m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                                    break;
                                case 4:
                                    m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                    break;
                                case 5:
                                    m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                    break;

                            }
                        }
                        else
                        {
                            enemy3Pos--;
                            enemy3CanSee = enemy3Pos - 1;
                        }
                        MoveToPoint(m_enemy3, enemy3Pos);

                        break;

                    }
                }
            }

            // A final caught check for all three enemies after their moves. Enemy 1's hearing step
            // is checked again in its own callback.
            if (id == enemy1Pos
                            || id == enemy2Pos
                            || id == enemy3Pos
                          || id == enemy1CanSee
                            || id == enemy2CanSee
                            || id == enemy3CanSee
                          )
            {
                Debug.Log("你输了");
                Debug.Log(enemy1CanSee + " " + enemy2CanSee + " " + enemy3CanSee + "    ");
                Invoke("YouLost", 0.6f);
            }
        }

        /// <summary>
        /// After every player step, each enemy that heard a bottle and hasn't arrived takes one
        /// more step. Enemies 1 and 2 only ever step down toward their target, while enemy 3 steps
        /// either way.
        /// </summary>
        private void SubsequentMove()
        {
            // For example, say enemy 1 heard a landing at 4 and stepped from 7 to 6 in EnemyMove.
            // The next player move takes it to 5 watching 4, and the one after takes it to 4
            // watching 3 and marks it arrived.
            if (enemy1hear == true && Is1Arrived == false)
            {

                // An enemy 1 whose target is above its position does not move here and stays not
                // arrived.
                if (enemy1Pos > enemy1wantto)
                {
                    enemy1Pos--;

                    enemy1CanSee = enemy1Pos - 1;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(m_enemy1.transform.DOLocalMove(m_IClickPos[enemy1Pos].m_MyPoint.localPosition, 0.5f));
                    // The light turns only once the 0.5 s step ends. The position and sight are
                    // already updated, so IClickPoint's caught check uses them at once.
                    seq.AppendCallback(() =>
                    {
                        switch (enemy1Pos)
                        {
                            case 6:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 5:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                            case 3:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 2:
                                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                break;
                        }

                    });
                    Debug.Log("敌人1移动到了" + enemy1Pos);
                    // Arriving stops later steps. Hearing another landing point then resets the
                    // flags through IDropBottle.
                    if (enemy1Pos == enemy1wantto)
                    {
                        Is1Arrived = true;
                    }
                }
            }

            // Enemy 2 follows the same one-way, downward rule as enemy 1.
            if (enemy2hear == true && Is2Arrived == false)
            {

                // If enemy 2's target is above it, it never moves here and does not arrive.
                if (enemy2Pos > enemy2wantto)
                {
                    enemy2Pos--;
                    enemy2CanSee = enemy2Pos - 1;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(m_enemy2.transform.DOLocalMove(m_IClickPos[enemy2Pos].m_MyPoint.localPosition, 0.5f));
                    seq.AppendCallback(() =>
                    {
                        switch (enemy2Pos)
                        {
                            case 6:
                                m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 5:
                                m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                            case 3:
                                m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 2:
                                m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                break;
                        }
                    });

                    Debug.Log("敌人2移动到了" + enemy2Pos);
                    if (enemy2Pos == enemy2wantto)
                    {
                        Is2Arrived = true;
                    }
                }

            }

            // Enemy 3 has two branches and can walk both ways. Its sight is one point past it in
            // the direction it walks.
            if (enemy3hear == true && Is3Arrived == false)
            {
                if (enemy3Pos > enemy3wantto)
                {
                    enemy3Pos--;
                    enemy3CanSee = enemy3Pos - 1;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(m_enemy3.transform.DOLocalMove(m_IClickPos[enemy3Pos].m_MyPoint.localPosition, 0.5f));
                    seq.AppendCallback(() =>
                    {
                        switch (enemy3Pos)
                        {
                            case 9:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                break;
                            case 6:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 5:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                            case 3:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 2:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                break;
                        }

                    });

                    Debug.Log("敌人3移动到了" + enemy3Pos);
                    if (enemy3Pos == enemy3wantto)
                    {
                        Is3Arrived = true;
                    }
                }
                else if (enemy3Pos < enemy3wantto)
                {
                    // Walking up, it watches position+1. For example, moving from 8 to 9 makes it
                    // watch 10, and the light turns to 270 when the tween ends.
                    enemy3Pos++;
                    enemy3CanSee = enemy3Pos + 1;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(m_enemy3.transform.DOLocalMove(m_IClickPos[enemy3Pos].m_MyPoint.localPosition, 0.5f));
                    seq.AppendCallback(() =>
                    {
                        switch (enemy3Pos)
                        {
                            case 9:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 270);
                                break;
                            case 6:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                break;
                            case 5:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                                break;
                            case 3:
                                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                                break;
                        }

                    });


                    Debug.Log("敌人3移动到了" + enemy3Pos);
                    if (enemy3Pos == enemy3wantto)
                    {
                        Is3Arrived = true;
                    }
                }
            }
        }

        /// <summary>
        /// 重置敌人到达状态
        /// </summary>
        private void IDropBottle()
        {
            // Marks every enemy as not arrived. The throw sequences call it just before EnemyMove,
            // so each new landing point is judged against all three enemies.
            Is1Arrived = false;
            Is2Arrived = false;
            Is3Arrived = false;
        }

        /// <summary>
        /// Handles a catch. It may be queued more than once from the different checks. The board
        /// reset only runs in the chat's finish callback, so the old state stays in place until the
        /// chat closes.
        /// </summary>
        public void YouLost()
        {
            // Starts a chat through Window_Chat by its key. The callback set next runs when that
            // chat ends.
            Window_Chat.ChargeStartChat("272",false);
            Window_Chat.SetFinishCallBack(() => {
                // Hides the common window. It stays hidden until TouchShadow turns it back on
                // after the player dismisses the game-over overlay.
                Window_Common window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                window_Common.gameObject.SetActive(false);
                // Puts up the overlay, then resets the board to the same start layout that
                // IResetGame uses. Enemy tweens are not killed here, unlike in IResetGame.
                GameOver();
                m_ThrowTargets = null;
                Bottle1Break = false;
                Bottle2Break = false;
                enemy1Pos = 7;//1号敌人位置
                enemy2Pos = 9;//2号敌人位置
                enemy3Pos = 11;//3号敌人位置

                enemy1wantto = 0;
                enemy2wantto = 0;
                enemy3wantto = 0;

                enemy1CanSee = 6;
                enemy2CanSee = 8;
                enemy3CanSee = 10;

                enemy1hear = false;
                enemy2hear = false;
                enemy3hear = false;

                Is1Arrived = false;
                Is2Arrived = false;
                Is3Arrived = false;
                m_Animation1.DORewind();
                m_Animation2.DORewind();
                m_BottleBroken[0].Hide();
                m_BottleBroken[1].Hide();
                m_Bottle2.Show();
                m_Bottle1.Show();
                m_SoundEffect[0].Show();
                m_SoundEffect[0].transform.DOScale(1, 0.1f);
                m_SoundEffect[1].transform.DOScale(1, 0.1f);
                m_SoundEffect[1].Show();
                m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
                m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
                // Start layout: player on 2, enemies on 7, 9 and 11 watching 6, 8 and 10, and
                // bottles back on 3 and 5.
                id = 2;
                MoveToPoint(m_enemy1, enemy1Pos);
                MoveToPoint(m_enemy2, enemy2Pos);
                MoveToPoint(m_enemy3, enemy3Pos);
                MoveToPoint(Role, id);
                MoveToPoint(m_Bottle1, 3);
                MoveToPoint(m_Bottle2, 5);
                // Closes the door and disables the next-level button until point 9 is reached
                // again.
                GoNextLevel.raycastTarget = false;
                m_Door.transform.localRotation = Quaternion.Euler(0, 0, 0);
                for (int i = 0; i < m_BottleGoPoint.Length; i++)
                {
                    m_BottleGoPoint[i].gameObject.SetActive(false);
                    m_BottleGoPoint[i].transform.DOKill();
                }
                // Clears every highlight, then lights up the points next to 2. The order matters
                // because ResetRotate only sets flags.
                StopRotate();
                ResetRotate();
            });
        }
        /// <summary>
        /// Shows the overlay with its text looked up by key in LanguageManager. Turning on
        /// raycastTarget lets the overlay catch the click that calls TouchShadow.
        /// </summary>
        private void GameOver()
        {

            m_ShadowImage.raycastTarget = true;
            m_ShadowImage.Show();
            m_GameOverText.Show();
            m_GameOverText.text = LanguageManager.Instance.GetText("1115");
        }

        /// <summary>
        /// Dismisses the game-over overlay and shows the common window again.
        /// </summary>
        public void TouchShadow()
        {
            m_ShadowImage.Hide();
            m_GameOverText.Hide();
            m_ShadowImage.raycastTarget = false;
            Window_Common window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            window_Common.gameObject.SetActive(true);
        }

        /// <summary>
        /// Puts the whole board back to the start layout at any time, including mid-throw or
        /// mid-step.
        /// </summary>
        public void IResetGame()
        {
            // Kills bottle 1's sequence without completing it, so its final callback does not
            // break the bottle or move enemies after the reset.
            if (bottleseq != null)
            {
                bottleseq.Kill(false);
            }
            
            Window_Common window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            window_Common.gameObject.SetActive(true);
            m_ThrowTargets = null;
            Bottle1Break = false;
            Bottle2Break = false;
            enemy1Pos = 7;//1号敌人位置
            enemy2Pos = 9;//2号敌人位置
            enemy3Pos = 11;//3号敌人位置

            enemy1wantto = 0;
            enemy2wantto = 0;
            enemy3wantto = 0;

            enemy1CanSee = 6;
            enemy2CanSee = 8;
            enemy3CanSee = 10;

            enemy1hear = false;
            enemy2hear = false;
            enemy3hear = false;

            Is1Arrived = false;
            Is2Arrived = false;
            Is3Arrived = false;
            m_Animation1.DORewind();
            m_Animation2.DORewind();
            m_BottleBroken[0].Hide();
            m_BottleBroken[1].Hide();
            m_Bottle2.Show();
            m_Bottle1.Show();
            m_SoundEffect[0].Show();
            m_SoundEffect[0].transform.DOScale(1, 0.1f);
            m_SoundEffect[1].transform.DOScale(1, 0.1f);
            m_SoundEffect[1].Show();
            m_enemy1Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
            m_enemy2Light.transform.localRotation = Quaternion.Euler(0, 0, 180);
            m_enemy3Light.transform.localRotation = Quaternion.Euler(0, 0, 90);
            id = 2;
            // Kills enemy tweens without completing them, so a half-run step can't drag an enemy
            // away from its start point after the reset.
            m_enemy1.transform.DOKill(false);
            m_enemy2.transform.DOKill(false);
            m_enemy3.transform.DOKill(false);
            MoveToPoint(m_enemy1, enemy1Pos);
            MoveToPoint(m_enemy2, enemy2Pos);
            MoveToPoint(m_enemy3, enemy3Pos);
            // The player's own tween is not killed. Starting a new DOLocalMove toward point 2
            // moves it there within 0.5 s.
            MoveToPoint(Role, id);
            MoveToPoint(m_Bottle1, 3);
            MoveToPoint(m_Bottle2, 5);
            GoNextLevel.raycastTarget = false;
            m_Door.transform.localRotation = Quaternion.Euler(0, 0, 0);
            for (int i = 0; i < m_BottleGoPoint.Length; i++)
            {
                m_BottleGoPoint[i].gameObject.SetActive(false);
                m_BottleGoPoint[i].transform.DOKill();
            }
            StopRotate();
            ResetRotate();
        }

        /// <summary>
        /// Opens the door for the next level. IClickPoint calls it when the player reaches point 9.
        /// </summary>
        public void OpenTheDoorBut()
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(m_Door.transform.DOLocalRotate(new Vector3(0, 0, -90), 0.5f));
            // The button is only made clickable once the 0.5 s door turn ends.
            seq.AppendCallback(() =>
            {
                GoNextLevel.raycastTarget = true;

            });
            // The door sound starts right away, not after the tween.
            SoundManager.Instance.PlayEffect(SoundName.openDoor);
        }
    }
}

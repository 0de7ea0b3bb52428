/*
 * Colours a five-part picture with pencils selected in the bag and tracks whether each part has
 * its required colour. Each click handler first calls OnClickDraw, which reads the selected bag
 * item into PencilColor and IsIGetPencil. When a pencil or the eraser is held, the handler
 * recolours both images of that part, sets the part's flag according to whether the colour
 * matches, and calls PaintHaveRightColor. That method saves a progress flag for each correct part.
 * Once all five parts match, it removes the pencils and eraser from the bag, runs Celebrate,
 * closes the pop and saves "PaintingRightColor".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    // 用正确的颜色上画
    public class Draw : BagPopBase
    {
        /// <summary>
        /// Compared only within this class. PaintingNone stands for the eraser and maps to white in
        /// UpdateColor.
        /// </summary>
        enum PaintingColor
        {
            PaintingNone=1,
            PaintingYellow,
            PaintingPurple,
            PaintingGrey,
            PaintingBule,
            PaintingGreygreen
        };
        [HideInInspector]
        public Image[] m_ShowImage;
        [HideInInspector]
        public Image[] m_RayCastFalseImages;
        [HideInInspector]
        public Image[] m_HideImage;
        [HideInInspector]
        public Image[] m_RayCastTrueImages;

        Window_Bag bag;
        /// <summary>
        /// Each part has a capitalised and a lowercase image, and both are recoloured together.
        /// Only the capitalised ones get the alpha hit-test threshold in Awake.
        /// </summary>
        public Image Sky;
        public Image sky;
        public Image Moon;
        public Image moon;
        public Image Grass;
        public Image grass;
        public Image Land;
        public Image land;
        public Image Mountain;
        public Image mountain;
        private PaintingColor PencilColor = PaintingColor.PaintingNone;
        /// <summary>
        /// Per-part correctness, held in memory only. These start false whenever the component is
        /// created, while progress is stored through GameDataManager.
        /// </summary>
        bool IsSkyRightColor = false;
        bool IsMoonRightColor = false;
        bool IsGrassRightColor = false;
        bool IsLandRightColor = false;
        bool IsMountainRightColor = false;
        /// <summary>
        /// True when the current click had a pencil or the eraser selected. Without one, a click on
        /// a part does nothing.
        /// </summary>
        bool IsIGetPencil = false;
        public override void Btn_Open()
        {
            // The hint "2802" appears only while no part is marked correct and the painting has
            // never been completed; the pop opens in either case.
            if (!IsSkyRightColor && !IsMoonRightColor && !IsMountainRightColor && !IsGrassRightColor && !IsLandRightColor
                && !GameDataManager.GetOpreationData("PaintingRightColor"))
            {
                UIRoot.Instance.ShowTop("2802");
            }
            base.Btn_Open();
        }
        private void Awake()
        {
            // 修改像素检测透明度阀值
            Sky.alphaHitTestMinimumThreshold = 0.1f;
            // With a threshold of 0.1, pixels whose alpha is below 0.1 do not register clicks, so
            // overlapping parts respond only where they are visible. Unity needs the sprite
            // texture to be readable for this check.
            Moon.alphaHitTestMinimumThreshold = 0.1f;
            Grass.alphaHitTestMinimumThreshold = 0.1f;
            Land.alphaHitTestMinimumThreshold = 0.1f;
            Mountain.alphaHitTestMinimumThreshold = 0.1f;
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void ClickSky()
        {
            OnClickDraw();
            if (IsIGetPencil)
            {
                SoundManager.Instance.PlayEffect(SoundName.UsePencil);
                UpdateColor(Sky);
                UpdateColor(sky);
                // The flag is cleared before the check, so repainting a correct part with another
                // colour or the eraser unmarks it. For example, sky painted yellow and then grey
                // ends up false.
                IsSkyRightColor = false;
                if(PencilColor==PaintingColor.PaintingYellow)
                {
                    IsSkyRightColor = true;
                }
                PaintHaveRightColor();
            }

        }

        /// <summary>
        /// The moon counts as correct only when painted blue.
        /// </summary>
        public void ClickMoon()
        {
            OnClickDraw();
            if (IsIGetPencil)
            {
                SoundManager.Instance.PlayEffect(SoundName.UsePencil);
                UpdateColor(Moon);
                UpdateColor(moon);
                IsMoonRightColor = false;
                if (PencilColor == PaintingColor.PaintingBule)
                {
                    IsMoonRightColor = true;
                }
                PaintHaveRightColor();
            }
        }

        /// <summary>
        /// The grass counts as correct only when painted grey.
        /// </summary>
        public void ClickGrass()
        {
            OnClickDraw();
            if (IsIGetPencil)
            {
                SoundManager.Instance.PlayEffect(SoundName.UsePencil);
                UpdateColor(Grass);
                UpdateColor(grass);
                IsGrassRightColor = false;
                if (PencilColor == PaintingColor.PaintingGrey)
                {
                    IsGrassRightColor = true;
                }
                PaintHaveRightColor();
            }
        }

        /// <summary>
        /// The land counts as correct only when painted purple.
        /// </summary>
        public void ClickLand()
        {
            OnClickDraw();
            if (IsIGetPencil)
            {
                SoundManager.Instance.PlayEffect(SoundName.UsePencil);
                UpdateColor(Land);
                UpdateColor(land);
                IsLandRightColor = false;
                if (PencilColor == PaintingColor.PaintingPurple)
                {
                    IsLandRightColor = true;
                }
                PaintHaveRightColor();
            }
        }

        /// <summary>
        /// The mountain counts as correct only when painted grey-green.
        /// </summary>
        public void ClickMountain()
        {
            OnClickDraw();
            if (IsIGetPencil)
            {
                SoundManager.Instance.PlayEffect(SoundName.UsePencil);
                UpdateColor(Mountain);
                UpdateColor(mountain);
                IsMountainRightColor = false;
                if (PencilColor == PaintingColor.PaintingGreygreen)
                {
                    IsMountainRightColor = true;
                }
                PaintHaveRightColor();
            }
        }

        /// <summary>
        /// Checks the bag items in a fixed order, and the first selected one wins. If none is
        /// selected, PencilColor keeps its old value, but IsIGetPencil turns false so the callers
        /// skip painting.
        /// </summary>
        void OnClickDraw()
        {
            if (bag.IsSelect("M8Yellowpencil"))
            {
                PencilColor = PaintingColor.PaintingYellow;
                IsIGetPencil = true;
            }
            else if (bag.IsSelect("M8Purplepencil"))
            {
                PencilColor = PaintingColor.PaintingPurple;
                IsIGetPencil = true;
            }
            else if (bag.IsSelect("M8Greypencil"))
            {
                PencilColor = PaintingColor.PaintingGrey;
                IsIGetPencil = true;
            }
            else if (bag.IsSelect("M8Bluepencil"))
            {
                PencilColor = PaintingColor.PaintingBule;
                IsIGetPencil = true;
            }
            else if (bag.IsSelect("M8Greygreenpencil"))
            {
                PencilColor = PaintingColor.PaintingGreygreen;
                IsIGetPencil = true;
            }
            else if (bag.IsSelect("M8Eraser"))
            {
                PencilColor = PaintingColor.PaintingNone;
                IsIGetPencil = true;
            }
            else
            {
                IsIGetPencil = false;
                return;
            }
        }

        void UpdateColor(Image image)
        {
            // Each component is the 0–255 value in the comment divided by 255, with alpha kept at
            // 1; for example 225/255 ≈ 0.88235 and 102/255 = 0.4. The eraser's white leaves the
            // sprite untinted.
            switch (PencilColor)
            {
                case PaintingColor.PaintingNone:
                    image.color = new Color(1, 1, 1, 1);
                    break;
                case PaintingColor.PaintingYellow:
                    // 黄色（225，227，121）
                    image.color = new Color(0.88235295f, 0.8901961f, 0.4745098f, 1);
                    break;
                case PaintingColor.PaintingBule:
                    //蓝色（102，173，235）
                    image.color = new Color(0.4f, 0.6784314f, 0.92156863f, 1);
                    break;
                case PaintingColor.PaintingGreygreen:
                    // 灰绿色（91，93，75）
                    image.color = new Color(0.35686275f, 0.3647059f, 0.29411766f, 1);
                    break;
                case PaintingColor.PaintingGrey:
                    //灰色（183，183，183）
                    image.color = new Color(0.7176471f, 0.7176471f, 0.7176471f, 1);
                    break;
                case PaintingColor.PaintingPurple:
                    //紫色（144，107，171）
                    image.color = new Color(0.5647059f, 0.41960785f, 0.67058825f, 1);
                    break;
            }
        }

        public void PaintHaveRightColor()
        {
            // Runs after every painting click. Completion needs all five flags true at the same
            // time, so the last correct part painted triggers it.
            if (IsSkyRightColor && IsMoonRightColor && IsMountainRightColor&&IsGrassRightColor&&IsLandRightColor)
            {
                DeletItem();
                Celebrate();
                MissionManager.Instance.ClosePop();
                Window_Chat.ChargeStartChat("216", true);
                GameDataManager.SaveOperationData("PaintingRightColor");
                // Each flag is saved only when it is not set yet, so repeated correct clicks do
                // not save it again.
                if (!GameDataManager.GetOpreationData("PCM8PushDown"))
                {
                    GameDataManager.SaveOperationData("PCM8PushDown");
                }
            }
            // These checks run whether or not the picture is finished. Each correct part unlocks
            // its own flags; land and mountain each unlock two.
            if(IsSkyRightColor)
            {
                if (!GameDataManager.GetOpreationData("PCM8YellowRight"))
                {
                    GameDataManager.SaveOperationData("PCM8YellowRight");
                }
            }
            if (IsLandRightColor)
            {
                if (!GameDataManager.GetOpreationData("PCM8PurpleRight"))
                {
                    GameDataManager.SaveOperationData("PCM8PurpleRight");
                }
                if (!GameDataManager.GetOpreationData("PCM8MovePillow"))
                {
                    GameDataManager.SaveOperationData("PCM8MovePillow");
                }
            }
            if (IsMountainRightColor)
            {
                if (!GameDataManager.GetOpreationData("PCM8GreenRight"))
                {
                    GameDataManager.SaveOperationData("PCM8GreenRight");
                }
                if (!GameDataManager.GetOpreationData("PCM8OpenFloorPop"))
                {
                    GameDataManager.SaveOperationData("PCM8OpenFloorPop");
                }
            }
            if (IsMoonRightColor)
            {
                if (!GameDataManager.GetOpreationData("PCM8BuleRight"))
                {
                    GameDataManager.SaveOperationData("PCM8BuleRight");
                }
            }
        }

        /// <summary>
        /// Removes all six tools, the eraser included.
        /// </summary>
        public void DeletItem()
        {
            bag.DeleteItem("M8Yellowpencil");
            bag.DeleteItem("M8Purplepencil");
            bag.DeleteItem("M8Greypencil");
            bag.DeleteItem("M8Bluepencil");
            bag.DeleteItem("M8Greygreenpencil");
            bag.DeleteItem("M8Eraser");
        }

        /// <summary>
        /// Shows the finished art, hides the images to be replaced, and swaps which images take
        /// clicks. An empty array simply skips its loop.
        /// </summary>
        public void Celebrate()
        {
            for (int i = 0; i < m_ShowImage.Length; i++)
            {
                m_ShowImage[i].Show();
            }
            for (int i = 0; i < m_HideImage.Length; i++)
            {
                m_HideImage[i].Hide();
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
        }
    }
}

/*
 * Speaker popup with three states: closed, opened with the M9Boltdriver item, and emptied once the
 * magnet is taken. IWantMagnet opens the speaker and saves OpenTheSpeaker. Init rebuilds the view
 * from the OpenTheSpeaker and GetMagnet flags each time the popup is set up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class SpeakersPop : BagPopBase
    {
        private Window_Bag bag;
        public Image SpeakersBack;//完好时的背景
        public Image SpeakersBackOpen; //可以打开螺丝时的背景；

        public Image OpenBut;
        public Image GetMagnetBut;
        public Image SpeakerNull;
        private void Awake()
        {
            // Cached on wake for IWantMagnet.
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public override void Init(params string[] paramter)
        {
            base.Init(paramter);

            if (GameDataManager.GetOpreationData("OpenTheSpeaker"))
            {
                SpeakersBackOpen.gameObject.SetActive(true);
                SpeakersBack.Hide();
                OpenBut.raycastTarget = false;
                GetMagnetBut.raycastTarget = true;
            }
            // Runs after the opened check, so with both flags saved the empty speaker replaces the
            // open background and the magnet button stays off.
            if (GameDataManager.GetOpreationData("GetMagnet"))
            {
                SpeakersBackOpen.gameObject.SetActive(false);
                GetMagnetBut.raycastTarget = false;
                SpeakerNull.gameObject.SetActive(true);
            }
        }

        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("2901");
            base.Btn_Open();
        }

        public void IWantMagnet()
        {
            if (bag.IsSelect("M9Boltdriver"))
            {
                SpeakersBackOpen.gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.TurnSwithch);
                SpeakersBack.Hide();
                // The screwdriver is removed from the bag once the speaker opens.
                bag.DeleteItem("M9Boltdriver");
                OpenBut.raycastTarget = false;
                GetMagnetBut.raycastTarget = true;
                GameDataManager.SaveOperationData("OpenTheSpeaker");
            }
            else
            {
                // Without the screwdriver selected, only chat 225 plays and no state changes.
                Window_Chat.ChargeStartChat("225", false); 
            }
        }
    }
}

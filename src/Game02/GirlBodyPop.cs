/*
 * Bag popup that starts chat 248 after the base opening runs.
 */
namespace Game02
{
    public class GirlBodyPop : BagPopBase
    {
        public override void Btn_Open()
        {
            base.Btn_Open();
            Window_Chat.ChargeStartChat("248", true);
        }
    }
}

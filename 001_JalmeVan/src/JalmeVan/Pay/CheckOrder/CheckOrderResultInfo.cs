namespace JalmeVan.Pay.CheckOrder
{
    public class CheckOrderResultInfo
    {
        public ECheckOrderResultStatus Status;
        public string ErrorMsg;

        public CheckOrderResultInfo()
        {
        }

        /// <summary>
        /// The input is never read. Status stays at its default 0, which is Paid.
        /// </summary>
        public static CheckOrderResultInfo FromJsonStr(string jsonStr)
        {
     
            return new CheckOrderResultInfo();
        }
    }
}

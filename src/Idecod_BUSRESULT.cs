/*
 * Collects the CAN and LIN results of one bus decode; clearing by mode empties only that mode's
 * list and ignores any other mode.
 */
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*总线解码结果*/
    public class Idecod_BUSRESULT
    {
        public List<CAN_RESULT> CAN_Result = new List<CAN_RESULT>();
        public List<LIN_RESULT> LIN_Result = new List<LIN_RESULT>();

        /*清空指定模式的结果*/
        public void Idecod_BUSRESULTSpecifyRESClear(IdecodingMode _dMode)
        {
            if (IdecodingMode.CAN == _dMode)
            {
                CAN_Result.Clear();
            }
            else if (IdecodingMode.LIN == _dMode)
            {
                LIN_Result.Clear();
            }
        }
    }
}

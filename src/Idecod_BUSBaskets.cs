/*
 * Sorts measured widths into baskets by how many bit widths they span, for bus decoding. Basket_1
 * to Basket_10 hold widths of 1 to 10 bits, Basket_X holds widths that fit none of them, and
 * nBasenumber holds the width of one bit. Lookup searches the ten numbered baskets, while the _X
 * method estimates the bit count from nBasenumber instead.
 */
using System;
using System.Collections.Generic;

namespace DeCoderLibrary
{
    /*筐：同一比特位数的位宽*/
    public class Idecod_BUSBasket
    {
        public List<int> Basket = new List<int>();

        public void PushBUSBasketVal(int _nVal)
        {
            Basket.Add(_nVal);
        }

        public void Idecod_BUSBasketInit()
        {
            Basket.Clear();
        }
    }

    /*筐算法：Basket_n 放 n 个比特位宽的位宽*/
    public class Idecod_BUSBaskets
    {
        public float nBasenumber;       //一个比特位的宽度
        public Idecod_BUSBasket Basket_1 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_2 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_3 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_4 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_5 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_6 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_7 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_8 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_9 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_10 = new Idecod_BUSBasket();
        public Idecod_BUSBasket Basket_X = new Idecod_BUSBasket();   //不在任何筐中的位宽

        /// <summary>
        /// Basket_X is left out of this array, so lookup never reports it and Init clears it
        /// separately.
        /// </summary>
        private Idecod_BUSBasket[] Baskets()
        {
            return new Idecod_BUSBasket[] { Basket_1, Basket_2, Basket_3, Basket_4, Basket_5, Basket_6, Basket_7, Basket_8, Basket_9, Basket_10 };
        }

        public void Idecod_BUSBasketInit()
        {
            nBasenumber = 0;
            foreach (Idecod_BUSBasket _Basket in Baskets())
            {
                _Basket.Idecod_BUSBasketInit();
            }
            Basket_X.Idecod_BUSBasketInit();
        }

        /// <summary>
        /// 位宽在 Basket_n 中则返回 n，否则返回 -1
        /// </summary>
        public int Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid(int _nBitWidth)
        {
            Idecod_BUSBasket[] _Baskets = Baskets();
            // Baskets are searched from 1 upward and the first match wins, so a width stored in
            // two baskets reports the lower count.
            for (int n = 0; n < _Baskets.Length; n++)
            {
                if (_Baskets[n].Basket.Contains(_nBitWidth))
                {
                    return (n + 1);
                }
            }
            return (-1);
        }

        /// <summary>
        /// 不在筐中的位宽：按基数取最近的整数倍作为比特位数，不足一个比特位返回 -1
        /// </summary>
        public int Idecod_BUSBaskets_FindVal_ToBUSBasketsBitWid_X(int _nBitWidth, float _nBasenumber)
        {
            if (_nBasenumber <= 0)
            {
                return (-1);
            }
            // Math.Round rounds halves to even. With base 104.2, width 312 gives 2.99 and returns
            // 3, and width 50 gives 0.48, which rounds to 0 and returns -1. A ratio of exactly 2.5
            // would round to 2.
            int n = (int)Math.Round(_nBitWidth / _nBasenumber);
            if (n < 1)
            {
                return (-1);
            }
            return n;
        }
    }
}

using System;

namespace DaltaRio
{
    /*----------------------------------------------------------------------------------------------------------
     *  @Enum       : ePurchaseType       =>        (구매 Type : 2종)
     *  @Desc        : '나의구매', '선물' 2종 (구매 Type)  
     ----------------------------------------------------------------------------------------------------------*/
    public enum ePurchaseType
    {
        /// <summary>
        /// -1 marks an unset value, so a zero-initialised field still reads as a real purchase by
        /// the player.
        /// </summary>
        ePurchaseType_Invaild = -1,
        ePurchaseType_Me = 0,
        ePurchaseType_Gift = 1,
        /// <summary>
        /// Count equals the number of valid kinds, so it can size arrays indexed by this enum.
        /// </summary>
        ePurchaseType_Count = 2
    }

    /*----------------------------------------------------------------------------------------------------------
     *  @Enum       : eSalesType       =>        (구매 Type :  2종)
     *  @Desc        : '상시 판매', '이벤트성 판매' 2종 (구매 Type)
     ----------------------------------------------------------------------------------------------------------*/
    public enum eSalesType
    {
        /// <summary>
        /// -1 means unset, keeping zero free for everyday sales.
        /// </summary>
        eSalesType_Invalid = -1,
        eSalesType_Everyday = 0,
        eSalesType_Limit = 1,

        /// <summary>
        /// With no explicit value this is 2, one past the last kind; new kinds must go before it.
        /// </summary>
        eSalesType_Count
    }
}

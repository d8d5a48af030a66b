namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Kind of a wrong value on the fire card (dynamics, squares, user), the key of the card's error lists.
    /// </summary>
    public enum CardTypeErrorEnum
    {
        CurrentWrong,
        CurrentNullWrong,
        CurrentSquareWrong,
        CurrentSquareWrongAr,
        NextSquareWrong,
        PreviewSquareWrong,
        UserWrong
    }
}

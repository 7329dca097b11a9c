/// <summary>
/// Int-valued callback; AdvertsManager invokes its video handlers with 0.
/// </summary>
public delegate void OnMoneyPurchased(int value);

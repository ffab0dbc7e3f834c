/// <summary>
/// Callback type taking an integer result and returning nothing.
/// </summary>
public delegate void PaymentCallBackFunc(int result);

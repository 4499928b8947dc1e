/// <summary>
/// The same class as SingleTon under a second name.
/// </summary>
public class MonoSingleton<T> : SingleTon<T>
{
}

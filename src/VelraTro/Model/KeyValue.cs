namespace VelraTro.Model;

/// <summary>
/// A key with its value.
/// </summary>
public class KeyValue<TKey, TValue>
{
    public TKey Key { get; set; }

    public TValue Value { get; set; }
}

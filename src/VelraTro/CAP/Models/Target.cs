namespace VelraTro.CAP.Models;

/// <summary>
/// A CAP topic, named "{namespace}.{name}".
/// </summary>
public class Target
{
    private Target(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public static Target Create(string ns, string name)
    {
        return new Target($"{ns}.{name}");
    }
}

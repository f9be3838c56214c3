/// <summary>
/// Holds one car's unlock flag plus its name, stats and price as strings, each defaulting empty.
/// </summary>
public class CarModel
{
    
    public bool unLock;
    
    public string carName = string.Empty;

    public string life = string.Empty;

    public string aSpeed = string.Empty;

    public string maxSpeed = string.Empty;

    public string control = string.Empty;

    public string price = string.Empty;
}

/// <summary>
/// Base type with an empty constructor, an overridable ParseXml and Parse.
/// </summary>
public class ConfigBase
{

    public ConfigBase()
    {

    }

    public virtual void ParseXml(System.Xml.XmlDocument xml){
        
    }

    public void Parse(){

    }
}

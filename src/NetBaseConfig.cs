/// <summary>
/// The client's name and version towards the web back end, read by Base from
/// config/NetBaseConfig.xml and rewritten by BgNetManagerSimple.
/// </summary>
public class NetBaseConfig
{
    public string zalrovex_type;
    public string zalrovex_version;
}

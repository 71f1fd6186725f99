/// <summary>
/// Holds one server entry parsed from the binary login reply; GetServerInfo fills the fields in
/// wire order.
/// </summary>
public class ServerInfo {

	public uint server_id;
	public uint source_server_id;
	public ushort server_state;
	public ushort user_num_state;
	public ushort is_new_server;
	public ushort is_recommend;
	public string display_name;
	public ushort priority_value;
	public ushort used_net_type;
	public string source_display_name;
	public string ip;
	public uint port;

}

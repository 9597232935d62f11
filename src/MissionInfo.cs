/// <summary>
/// Plain data for one mission: its name, reward and reward kind, command, owning package, code, and
/// whether it is finished and claimed.
/// </summary>
public class MissionInfo
{
	public string name;
	public string packageName;
	public string reward;
	public string rewardKind;
	public string command;
	public bool isFinish;
	public bool isClaimed;
	public string code;

	public MissionInfo()
	{
	}

	/// <summary>
	/// The argument order differs from the field order: cmd, pckName and kindOfReward fill command,
	/// packageName and rewardKind.
	/// </summary>
	public MissionInfo(string name, string reward, bool isFinish, bool isClaimed, string cmd, string pckName,
		string kindOfReward, string code)
	{
		this.name = name;
		this.reward = reward;
		this.isFinish = isFinish;
		this.isClaimed = isClaimed;
		command = cmd;
		packageName = pckName;
		rewardKind = kindOfReward;
		this.code = code;
	}
}

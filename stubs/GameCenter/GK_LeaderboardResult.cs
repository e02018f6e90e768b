// Stand-in for IOS Native's Game Center answer to a score submission (a plain Result).
using SA.Common.Models;

public class GK_LeaderboardResult : Result
{
}

/*
 * Plain data holders for leaderboard work. LeaderboardResults wraps a success flag, a message and
 * an ArrayList of records from one operation. LeaderboardRecord pairs a user id and name with a
 * score and a provider string. LeaderboardConfig carries a leaderboard's ids, date range, score
 * bounds, ordering and storage flags, plus a current index. No class here validates its values or
 * calls the others; every field is exposed through a get/set property.
 */
using System;
using System.Collections;

public class LeaderboardResults
{
  // Internal Storage Place
  private bool _success;
  private string _message = System.String.Empty;
  private System.Collections.ArrayList _records = new System.Collections.ArrayList();

  /// Constructors
  public LeaderboardResults() { }

	/// <summary>
	/// A null records argument becomes a fresh empty ArrayList, so Records is non-null right after
	/// construction. The message defaults to "".
	/// </summary>
	public LeaderboardResults(bool success, string message = "", System.Collections.ArrayList records = null)
	{
    _success = success;
    _message = message;
    _records = (records==null)?new System.Collections.ArrayList():records;
	}

  public bool Success
  {
    get { return _success; }
    set { _success = value; }
  }

  public string Message
  {
    get { return _message; }
    set { _message = value; }
  }

  public ArrayList Records
  {
    get { return _records; }
    // The setter stores whatever it is given, null included, without the constructor's empty-list
    // replacement.
    set { _records = value; }
  }

}


/// Very simple System.Object to hold a user and score, for leaderboards
public class LeaderboardRecord
{
  private int _score;
  private string _user_id = System.String.Empty;
  private string _user_name = System.String.Empty;
  private string _provider = System.String.Empty;

  public LeaderboardRecord() {}

  /// <summary>
  /// Values are stored as given. The parameterless constructor instead leaves the strings empty and
  /// the score 0.
  /// </summary>
  public LeaderboardRecord(string user_id, string user_name, int score, string provider)
  {
    _user_id = user_id;
    _user_name = user_name;
    _score = score;
    _provider = provider;
  }

  public string UserId
  {
    get { return _user_id; }
    set { _user_id = value; }
  }

  public string UserName
  {
    get { return _user_name; }
    set { _user_name = value; }
  }

  public int Score
  {
    get { return _score; }
    set { _score = value; }
  }

  public string Provider
  {
    get { return _provider; }
    set { _provider = value; }
  }
}

/// <summary>
/// Simple data structure to hold properties and settings for a leaderboard.
/// </summary>
public class LeaderboardConfig
{
	// Internal Storage Place
	private float _start_date;
	private float _end_date;
    private int _min_score;
	private int _max_score;
    private int _scores_max;
    private int _store_one_score_only;
     
	private string _leaderboard_id = System.String.Empty;
	private string _family_id = System.String.Empty;
	private string _family_name = System.String.Empty;

	/// <summary>
	/// These three flags start at 1 and the current index at -1. The parameterless constructor sets
	/// the same values again.
	/// </summary>
	private int _score_descending = 1;
	private int _store_if_better = 1;
	private int _store_multiple_per_user = 1;

	private int _current_index = -1;

	public LeaderboardConfig() {
		_start_date = 0;
		_end_date = 0;
		_min_score = 0;
		_max_score = 0;
		_score_descending = 1;
		_scores_max = 0;
        _store_if_better = 1;
        _store_multiple_per_user = 1;
        _store_one_score_only = 0;		
		_current_index = -1;
	}

 	/// <summary>
 	/// Unlike the parameterless constructor, score_descending defaults to 0 here. A bare "new
 	/// LeaderboardConfig()" binds to the parameterless overload, so it gets 1. Any call that passes
 	/// an argument lands here and gets 0 unless score_descending is given.
 	/// </summary>
 	public LeaderboardConfig (int current_index = -1, float start_date = 0, float end_date = 0, int min_score = 0, int max_score = 0, 
						      int score_descending = 0, int scores_max = 0, int store_if_better = 1, 
						      int store_multiple_per_user = 1, int store_one_score_only = 0)
	{
		_start_date = start_date;
		_end_date = end_date;
		_min_score = min_score; 
		_max_score = max_score; 
		_score_descending = score_descending; 
		_scores_max = scores_max; 
		_store_if_better = store_if_better;
		_store_multiple_per_user = store_multiple_per_user; 
		_store_one_score_only = store_one_score_only; 
		_current_index = current_index;
	}

	/// <summary>
	/// An auto-property with no initializer, so it starts null, while the other string ids start
	/// empty.
	/// </summary>
	public string game_id { get; set; }

	public string leaderboard_id 
	{
		get { return _leaderboard_id; }
		set { _leaderboard_id = value; }
	}

	public string family_id 
	{
		get { return _family_id; }
		set { _family_id = value; }
	}

	public string family_name 
	{
		get { return _family_name; }
		set { _family_name = value; }
	}

	public float start_date 
	{
		get { return _start_date; }
		set { _start_date = value; }
	}

	public float end_date {
		get { return _end_date; }
		set { _end_date = value; }
	}

	public int min_score {
		get { return _min_score; }
		set { _min_score = value; }
	}

	public int max_score {
		get { return _max_score; }
		set { _max_score = value; }
	}

	public int score_descending {
		get { return _score_descending; }
		set { _score_descending = value; }
	}

	public int scores_max {
		get { return _scores_max; }
		set { _scores_max = value; }
	}

	public int store_if_better {
		get { return _store_if_better; }
		set { _store_if_better = value; }
	}

	public int store_multiple_per_user {
		get { return _store_multiple_per_user; }
		set { _store_multiple_per_user = value; }
	}

	public int store_one_score_only {
		get { return _store_one_score_only; }
		set { _store_one_score_only = value; }
	}

	public int CurrentIndex
	{
		get { return _current_index; }
		set { _current_index = value; }
	}
}

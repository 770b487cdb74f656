// Stand-in for the Facebook SDK (Facebook.Unity): the results handed to callbacks.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	/// <summary>
	/// Unlike the Facebook SDK's ILoginResult, this one carries no AccessToken.
	/// </summary>
	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }

		Result(Dictionary<string, object> dict, string error, bool cancelled)
		{
			ResultDictionary = dict;
			RawResult = MiniJSON.Json.Serialize(dict);
			Error = error;
			Cancelled = cancelled;
		}

		public static Result Success(Dictionary<string, object> dict)
		{
			return new Result(dict, null, false);
		}

		public static Result Cancel()
		{
			return new Result(new Dictionary<string, object> { { "cancelled", true } }, null, true);
		}

		public static Result Fail(string message)
		{
			Dictionary<string, object> error = new Dictionary<string, object> { { "message", message } };
			return new Result(new Dictionary<string, object> { { "error", error } }, message, false);
		}
	}
}

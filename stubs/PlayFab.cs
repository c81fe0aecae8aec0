// Stand-in for the PlayFab SDK and the title's content server. The title is a folder named by
// PlayFabSettings.TitleFolder: titledata.json (key to string) and content/, where a file's key is its
// path below content/. Callbacks run at once; an unknown key or a missing file answers through the
// error callback; content download URLs are the files' file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.AdminModels;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
		public static string DeveloperSecretKey;
		public static string TitleFolder;

		internal static string ContentFolder
		{
			get { return Path.Combine(TitleFolder, "content"); }
		}
	}

	public class PlayFabError
	{
		public string Error;
		public string ErrorMessage;

		internal PlayFabError(string error, string errorMessage)
		{
			Error = error;
			ErrorMessage = errorMessage;
		}
	}

	public static class PlayFabClientAPI
	{
		/// <summary>
		/// The login succeeds whenever the title folder exists, ignores TitleId and CreateAccount,
		/// and gives back the custom ID as PlayFabId; PlayFab answers with a player ID of its own.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (Directory.Exists(PlayFabSettings.TitleFolder))
				resultCallback(new LoginResult { PlayFabId = request.CustomId });
			else
				errorCallback(new PlayFabError("TitleNotFound", "No title at " + PlayFabSettings.TitleFolder));
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			var titleData = SimpleJson.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(PlayFabSettings.TitleFolder, "titledata.json")));
			// Null Keys throws here, and an unknown key fails the whole call; PlayFab returns all
			// title data for null Keys and leaves unknown keys out.
			string missing = request.Keys.FirstOrDefault(key => !titleData.ContainsKey(key));
			if (missing != null)
				errorCallback(new PlayFabError("InvalidParams", "No title data under " + missing));
			else
				resultCallback(new GetTitleDataResult { Data = request.Keys.ToDictionary(key => key, key => titleData[key]) });
		}

		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string path = Path.Combine(PlayFabSettings.ContentFolder, request.Key);
			if (File.Exists(path))
				resultCallback(new GetContentDownloadUrlResult { URL = new Uri(path).AbsoluteUri, Request = request });
			else
				errorCallback(new PlayFabError("ContentNotFound", "No content under " + request.Key));
		}
	}

	public static class PlayFabAdminAPI
	{
		public static void GetContentList(GetContentListRequest request, Action<GetContentListResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string folder = PlayFabSettings.ContentFolder;
			if (!Directory.Exists(folder))
			{
				errorCallback(new PlayFabError("ContentNotFound", "No content folder at " + folder));
				return;
			}
			resultCallback(new GetContentListResult {
				Contents = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(path => path)
					.Select(path => new ContentInfo { Key = Path.GetRelativePath(folder, path).Replace('\\', '/') }).ToList() });
		}
	}

	public static class SimpleJson
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		public static string SerializeObject(object json)
		{
			return JsonSerializer.Serialize(json, json.GetType(), s_options);
		}

		public static T DeserializeObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, s_options);
		}
	}
}

namespace PlayFab.ClientModels
{
	public class LoginWithCustomIDRequest
	{
		public string TitleId;
		public bool CreateAccount;
		public string CustomId;
	}

	public class LoginResult
	{
		public string PlayFabId;
	}

	public class GetTitleDataRequest
	{
		public List<string> Keys;
	}

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class GetContentDownloadUrlRequest
	{
		public string Key;
	}

	public class GetContentDownloadUrlResult
	{
		public string URL;
		public object Request;
	}
}

namespace PlayFab.AdminModels
{
	public class GetContentListRequest
	{
	}

	public class GetContentListResult
	{
		public List<ContentInfo> Contents;
	}

	public class ContentInfo
	{
		public string Key;
	}
}

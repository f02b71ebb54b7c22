// Stands in for Unity's engine (UnityEngine): WWW and WWWForm, as real HTTP over System.Net.Http.
// A request runs in the background; isDone turns true once it has finished (coroutines poll it each frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Dispose does nothing in this stub, unlike Unity, whose Dispose aborts a download still
	/// running and frees the request.
	/// </summary>
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		internal HttpContent ToContent() { return new FormUrlEncodedContent(m_Fields); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task<Result> m_Task;

		class Result
		{
			public byte[] bytes = new byte[0];
			public string error;
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			if (IsFile(url)) m_Task = Task.FromResult(ReadFile(url));
			else m_Task = Fetch(url, form);
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		/// <summary>
		/// This stub reports only 0 before a request finishes and 1 after, unlike Unity, whose
		/// progress rises through the values between as data arrives.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Task.Result.error : null; } }
		public byte[] bytes { get { return isDone ? m_Task.Result.bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public void Dispose() { }

		static bool IsFile(string url) { return url.StartsWith("file:") || !url.Contains("://"); }

		static Result ReadFile(string url)
		{
			string path = url;
			if (path.StartsWith("file:")) path = new Uri(path.Replace("file:////", "file:///")).LocalPath;
			Result r = new Result();
			try { r.bytes = File.ReadAllBytes(path); }
			catch (Exception e) { r.error = "Couldn't open file " + path + ": " + e.Message; }
			return r;
		}

		static async Task<Result> Fetch(string url, WWWForm form)
		{
			Result r = new Result();
			try
			{
				HttpResponseMessage resp = form == null
					? await s_Client.GetAsync(url).ConfigureAwait(false)
					: await s_Client.PostAsync(url, form.ToContent()).ConfigureAwait(false);
				r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e)
			{
				r.error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			return r;
		}
	}
}

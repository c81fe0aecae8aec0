// Stand-in for Unity's WWW: file:// URLs are read at once, http(s) ones download in the background
// with HttpClient; error is set for a failed request or a status that is not a success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		byte[] m_bytes;
		string m_error;
		volatile bool m_isDone;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("file://"))
			{
				try
				{
					m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					m_error = e.Message;
				}
				m_isDone = true;
				return;
			}
			Task.Run(() => Download(url, form));
		}

		async Task Download(string url, WWWForm form)
		{
			try
			{
				// The form's fields are never sent: any form posts an empty body, unlike Unity,
				// which sends them.
				using (HttpResponseMessage response = form == null
					? await s_client.GetAsync(url, m_cancel.Token)
					: await s_client.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string>()), m_cancel.Token))
				{
					if (response.IsSuccessStatusCode)
						m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
					else
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_isDone = true;
		}

		public bool isDone
		{
			get { return m_isDone; }
		}

		public string error
		{
			get { return m_isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return m_isDone ? m_bytes : null; }
		}

		public int bytesDownloaded
		{
			get { return bytes == null ? 0 : bytes.Length; }
		}

		public string text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}

		public void Dispose()
		{
			m_cancel.Cancel();
		}
	}
}

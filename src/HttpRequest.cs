/*
 * Runs one WWW download at a time, polled in Update: each frame it checks for an error, an empty
 * response, completion and then timeout, records the outcome in the p_ properties, drops the
 * request and fires OnRequestFinished, where listeners read the results.
 */
using UnityEngine;
using System;

public class HttpRequest : MonoBehaviour
{
	private float m_timeout = 0;
	private WWW m_wwwRequest = null;
	/// <summary>
	/// Starts as a no-op, so invoking it with no subscribers does nothing.
	/// </summary>
	public Action OnRequestFinished = () => {};

	public enum RequestError : int
	{
		NONE = 0,
		EMPTY_RESPONSE = 1,
		TIMEOUT = 2,
		OTHER = 3
	}

	public bool p_loading{get; private set;}
	public RequestError p_error{ get; private set; }
	public string p_errorMessage{ get; private set; }
	public byte[] p_fileData{ get; private set; }

	private void Awake()
	{
		p_loading = false;
		p_errorMessage = null;
		p_fileData = null;
		p_error = RequestError.NONE;
	}

	private void Update()
	{
		if(m_wwwRequest != null)
		{
			// Counts down by frame time; the timeout is tested last, so a request that finishes on
			// the same frame is still reported as done.
			m_timeout -= Time.deltaTime;

			// Errors are checked before isDone, so a failed request reports OTHER with the WWW
			// message.
			if(!System.String.IsNullOrEmpty(m_wwwRequest.error))
			{
				p_errorMessage = m_wwwRequest.error;
				p_error = RequestError.OTHER;
				p_loading = false;
				m_wwwRequest = null;
				p_fileData = null;

				OnRequestFinished();
			}
			else if(m_wwwRequest.isDone && (m_wwwRequest.bytesDownloaded <= 0 || m_wwwRequest.text == null))
			{
				p_errorMessage = "REQUEST EMPTY RESPONSE";
				p_loading = false;
				m_wwwRequest = null;
				p_fileData = null;

				p_error = RequestError.EMPTY_RESPONSE;

				OnRequestFinished();
			}
			else if(m_wwwRequest.isDone)
			{
				p_errorMessage = null;
				p_loading = false;

				try
				{
					p_fileData = m_wwwRequest.bytes;
					p_error = RequestError.NONE;
				}
				catch(System.Exception e)
				{
					p_errorMessage = e.Message;
					p_error = RequestError.OTHER;
				}

				m_wwwRequest = null;

				OnRequestFinished();
			}
			else if(m_timeout < 0)
			{
				p_errorMessage = "REQUEST TIMEOUT";
				p_loading = false;
				p_fileData = null;
				p_error = RequestError.TIMEOUT;

				// The timeout branch disposes the request, since it is abandoned while still running.
				m_wwwRequest.Dispose();
				m_wwwRequest = null;

				OnRequestFinished();
			}
		}
	}
		
	/// <summary>
	/// Starting a new request disposes any one still pending; its result is no longer reported.
	/// </summary>
	public void SendRequest(string url, float timeout, WWWForm form = null)
		{
			if(m_wwwRequest != null)
			{
				m_wwwRequest.Dispose();
			}
			m_timeout = timeout;
			p_error = RequestError.NONE;
			p_errorMessage = null;

			if(form != null)
			{
				// With a form the request goes out as a POST, otherwise as a GET.
				m_wwwRequest = new WWW(url, form);
			}
			else
			{
				m_wwwRequest = new WWW(url);
			}
		
			p_loading = true;
		}
}

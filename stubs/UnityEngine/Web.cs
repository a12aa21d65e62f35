// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient. A coroutine that yields a WWW
// waits until it is done; a form with fields posts application/x-www-form-urlencoded.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		public string text { get; private set; } = string.Empty;
		public bool isDone { get { return done; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response;
					if (form == null) response = await client.GetAsync(url);
					else
					{
						ByteArrayContent body = new ByteArrayContent(form.data);
						body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
						response = await client.PostAsync(url, body);
					}
					text = await response.Content.ReadAsStringAsync();
				}
				// A failed request leaves the text empty.
				catch (Exception) { }
				done = true;
			});
		}
	}
}

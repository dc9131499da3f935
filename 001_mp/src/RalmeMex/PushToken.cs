/*
 * Wraps a single push token string, which is null until set.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class PushToken
	{
		private string m_token;
		public string Token
		{
			get{ return m_token; }
			set{ m_token = value; }
		}

		public PushToken()
		{
		}
	}
}

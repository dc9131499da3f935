/*
 * Holds the fields of a feedback form behind plain properties, with no validation or behaviour of
 * its own.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalmeMex;
using Newtonsoft.Json;

namespace mp.Core.ViewModels
{
	public class FeedbackViewModel
	{
		string email, name, username, comments, subject, phone_number;
		bool enable_username;
		FeedbackType type;
		long item_id;

		public FeedbackViewModel()
		{
			Email = "";
			Name = "";
			Username = "";
			EnableUsername = true;
			Comments = "";
			Subject = "";
			PhoneNumber = "";
			Type = FeedbackType.ContactUs;
			ItemID = 0;
		}

		public long ItemID {
			get{ return item_id; }
			set{ item_id = value; }
		}
		public FeedbackType Type {
			get{ return type; }
			set{ type = value; }
		}
		public string Email {
			get{ return email; }
			set{ email = value; }
		}
		public string Name {
			get{ return name; }
			set{ name = value; }
		}
		public string Username {
			get{ return username; }
			set{ username = value; }
		}
		public bool EnableUsername {
			get{ return enable_username; }
			set{ enable_username = value; }
		}
		public string Comments {
			get{ return comments; }
			set{ comments = value; }
		}
		public string Subject {
			get{ return subject; }
			set{ subject = value; }
		}
		public string PhoneNumber {
			get{ return phone_number; }
			set{ phone_number = value; }
		}
	}
}

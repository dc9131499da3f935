/*
 * Runs the form for applying to one job and sends the application. NewInstance serializes a view
 * model holding the job id into the arguments. OnViewCreated binds the views and loads that model
 * from the arguments or from saved state. OnTokenAcquired fetches the applicant profile and the
 * job, then fills the header and the spinners. Picking a PDF copies it into the cache directory
 * and records it in the model. Posting submits the form fields, then submits again with the
 * attachment, and either shows errors or finishes the activity with Ok.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using AndroidX.Fragment.App;
using Java.IO;
using mp.Core.ViewModels;
using mp.Libs;
using RalmeMex;
using Newtonsoft.Json;
using static Android.Views.ViewGroup;
using Exception = System.Exception;

namespace mp.Fragments
{
	/// <summary>
	/// A simple <see cref="Fragment"/> subclass.
	/// Use the <see cref="NewInstance"/> factory method to
	/// create an instance of this fragment.
	/// </summary>
	[FragmentOptions(HasDefaultMenu = true)]
	public partial class ApplyJobFragment : BaseFragment
	{
		TextView tvHeaderName, tvHeaderADName, tvErrorInfo;
		ImageView ivHeaderCompanyLogo;
		EditText edtName, edtEmail, edtTelephone, edtCoveringLetter;
		Spinner spinEmploymentStatus, spinEducationLevel, spinCVOption;
		Button btnPostApplication, btnCancel;
		ImageButton btnOpenCVFile;

		/// <summary>
		/// SaveModel writes the model JSON under this key and LoadModel reads it back, so both must
		/// use the same key.
		/// </summary>
		private const string ApplyJobModelKey = "model";
		/// <summary>
		/// Stops a second post from starting while one is still awaiting; PostApplication clears it
		/// in its finally block.
		/// </summary>
		private bool isPosting;
		/// <summary>
		/// The job id goes into the model, and the whole model is serialized into the arguments, so
		/// that LoadModel(Arguments) can rebuild it when there is no saved state.
		/// </summary>
		public static ApplyJobFragment NewInstance(long itemId)
		{
			ApplyJobFragment fragment = new ApplyJobFragment();

			Bundle args = new Bundle();
			fragment.applyJobModel.ItemID = itemId;
			fragment.SaveModel(args);
			fragment.Arguments = args;
			return fragment;
		}


		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.fragment_applyjob, container, false);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			tvHeaderName = view.FindViewById<TextView>(Resource.Id.job_name);
			tvHeaderADName = view.FindViewById<TextView>(Resource.Id.ad_name);
			ivHeaderCompanyLogo = view.FindViewById<ImageView>(Resource.Id.comp_logo);
			edtName = view.FindViewById<EditText>(Resource.Id.name);
			edtEmail = view.FindViewById<EditText>(Resource.Id.email);
			edtTelephone = view.FindViewById<EditText>(Resource.Id.telephone);
			spinEmploymentStatus = view.FindViewById<Spinner>(Resource.Id.employment_status);
			spinEducationLevel = view.FindViewById<Spinner>(Resource.Id.education_level);
			edtCoveringLetter = view.FindViewById<EditText>(Resource.Id.covering_letter);
			spinCVOption = view.FindViewById<Spinner>(Resource.Id.cv_options);
			btnOpenCVFile = view.FindViewById<ImageButton>(Resource.Id.open_files);
			tvErrorInfo = view.FindViewById<TextView>(Resource.Id.tv_info);
			btnCancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
			btnPostApplication = view.FindViewById<Button>(Resource.Id.btn_apply);

			btnOpenCVFile.Click += BtnOpenCVFile_Click;
			btnCancel.Click += BtnCancel_Click;
			btnPostApplication.Click += BtnPostApplication_Click;

			// On first creation the model comes from the arguments written by NewInstance. After a
			// recreation it comes from the bundle OnSaveInstanceState filled, and the views are
			// refilled from it.
			if (savedInstanceState == null)
			{
				LoadModel(Arguments);
			}
			else
			{
				LoadModel(savedInstanceState);
				
				RestoreViews();
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Request id 1 matches the id BtnOpenCVFile_Click passes to VerifyPermission. A grant
		/// reruns the click with null arguments, which the handler never reads.
		/// </summary>
		private void PermissionRequestCallback(object sender, PermissionRequestEventArgs e)
		{
			if (e.RequestId == 1 && e.Result == PermissionResult.Granted)
			{
				BtnOpenCVFile_Click(null, null);
			}
		}

		private async void BtnOpenCVFile_Click(object sender, EventArgs e)
		{
			// The pick goes ahead only with a network connection and read-storage permission
			// already granted. If VerifyPermission has to ask, the pick re-enters through
			// PermissionRequestCallback.
			if (!RealHostActivity.IsNetworkConnected() || RealHostActivity.VerifyPermission(Android.Manifest.Permission.ReadExternalStorage, 1,
				GetString(Resource.String.Permission_Required), GetString(Resource.String.Permission_OpenCVFileRequired), PermissionRequestCallback) != PermissionResult.Granted)
			{
				return;
			}

			try
			{
				// Only the PDF MIME type is offered on Android.
				var customFileType =
					new Xamarin.Essentials.FilePickerFileType(new Dictionary<Xamarin.Essentials.DevicePlatform, IEnumerable<string>>
					{
						{ Xamarin.Essentials.DevicePlatform.Android, new[] { "application/pdf" } }
					});

				var options = new Xamarin.Essentials.PickOptions
				{
					PickerTitle = GetString(Resource.String.cv_options_select_file),
					FileTypes = customFileType,
				};
				var file = await Xamarin.Essentials.FilePicker.PickAsync(options);

				if (file != null)
				{
					RealHostActivity.ShowSpinner(true);
					// The extension is taken from the picked name and used as the temp file's
					// suffix: "cv.pdf" gives ".pdf". A name without an extension gives "", and the
					// file is not taken.
					var fileExt = Path.GetExtension(file.FileName);
					if (!string.IsNullOrWhiteSpace(fileExt)) // should be nonempty
					{
						var localFile = Java.IO.File.CreateTempFile("syrerel_cv", fileExt, Context.CacheDir);
						var fileStream = await file.OpenReadAsync();
						var newStream = System.IO.File.OpenWrite(localFile.AbsolutePath);
						await fileStream.CopyToAsync(newStream);
						newStream.Flush();
						newStream.Close();
						fileStream.Close();
						// The model keeps both the cache path, which is uploaded, and the original
						// name, which is shown as the third CV choice.
						applyJobModel.NewCVFilePath = localFile.AbsolutePath; // copy file to local cache and refer to it
						applyJobModel.NewCVFileOriginalName = file.FileName;
						// Refreshes the CV spinner so the new name appears and NewUpload is
						// selected.
						UpdateCVButtons();
						localFile = null;
						fileStream = null;
						newStream = null;
					}
				}
				file = null;
			}
			catch (Java.Lang.NullPointerException)
			{
				// it seems there is no resulting file, do nothing
			}
			catch (Exception)
			{
			}
			finally
			{
				// The spinner goes once the pick is over, also when the copy failed.
				RealHostActivity.ShowSpinner(false);
			}
		}

		/// <summary>
		/// Makes two calls in sequence. For SubmitApplication, a null reply or Success false throws
		/// an ApplyJobException, which the catch block shows. SubmitApplicationWithAttachment then
		/// sends the CV path; a failed reply there is shown without throwing, and success ends the
		/// activity.
		/// </summary>
		public async Task PostApplication()
		{
			// Does nothing when offline or while a post is running.
			if (RealHostActivity.IsNetworkConnected() && !isPosting)
			{
				isPosting = true;
				btnPostApplication.Enabled = false;
				CommitModel();
				try
				{
					var application = CommitModel();
					var client = ClientFact.FetchList(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));

					var appJobResult = await client.SubmitApplication(application);
					if (appJobResult == null)
						throw new ApplyJobException();

					else if (!appJobResult.Success)
						throw new ApplyJobException(appJobResult);

					var filePath = "";
					// Only the NewUpload option sends a local file; for any other option an empty
					// path goes to SubmitApplicationWithAttachment.
					if (spinCVOption.SelectedItemId == (long)ECVOption.NewUpload)
					{
						// Gives "" if the cached copy no longer exists.
						filePath = GetCurrentNewCVFilePath(applyJobModel);
					}

					RealHostActivity.ShowSpinner(true);
					appJobResult = await client.SubmitApplicationWithAttachment(application, filePath);
					RealHostActivity.ShowSpinner(false);

					if (appJobResult == null)
						throw new ApplyJobException();

					else if (!appJobResult.Success)
						UpdateViews(appJobResult);
					else
					{
						// Sets the result before finishing so the calling activity sees Ok.
						Activity.SetResult(Result.Ok);
						Activity.Finish();
					}
						
				}
				catch (Java.Lang.NullPointerException)
				{
					// do nothing
				}
				catch (ApplyJobException exp)
				{
					// A null Result means no reply came, so the generic message is shown;
					// otherwise the server's own errors are shown.
					if (exp.Result == null)
						ShowApplyJobError();
					else
						UpdateViews(exp.Result);
				}
				finally
				{
					// However the post ends, the form can be sent again.
					isPosting = false;
					btnPostApplication.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Reads the current field values into a JobApplication. Each spinner's SelectedItemId is
		/// cast straight to its enum. This works because ArrayAdapter item ids are positions, and
		/// UpdateCVButtons and ByValue place each row at the position of its value. CVName is the
		/// spinner's text, the picked file's original name, only for NewUpload.
		/// </summary>
		private JobApplication CommitModel()
		{
			var profile = new JobApplication
			{
				JobId = applyJobModel.ItemID,
				Name = edtName.Text,
				Email = edtEmail.Text,
				Telephone = edtTelephone.Text,
				EmploymentStatus = (ECandidateStatus)spinEmploymentStatus.SelectedItemId,
				EducationLevel = (EEducationLevel)spinEducationLevel.SelectedItemId,
				CoveringLetter = edtCoveringLetter.Text,
				CVOption = (ECVOption)spinCVOption.SelectedItemId,
				CVName = spinCVOption.SelectedItemId == (long)ECVOption.NewUpload ? (string)spinCVOption.SelectedItem : String.Empty,
				CVPrivacy = ECVPrivacy.Private
			};

			return profile;
		}

		/// <summary>
		/// Builds a failed result carrying one generic message and shows it.
		/// </summary>
		private void ShowApplyJobError()
		{
			var profile = new ApplyJobResult();
			profile.Success = false;
			profile.Errors = new string[]
			{
				GetString(Resource.String.Err_ApplyJob_Generic)
			};
			UpdateViews(profile);
		}

		/// <summary>
		/// On success the error text is hidden and cleared. On failure it is shown with the
		/// server's errors, or with the generic message when the list is null or empty.
		/// </summary>
		private void UpdateViews(ApplyJobResult profile)
		{
			if (profile.Success)
			{
				tvErrorInfo.Visibility = ViewStates.Gone;
				tvErrorInfo.Text = "";
			}
			else
			{
				tvErrorInfo.Visibility = ViewStates.Visible;
				if (profile.Errors != null && profile.Errors.Count() > 0)
				{
					tvErrorInfo.Text = Helpers.FormatErrorsForTextBox(profile.Errors);
				}
				else
				{
					tvErrorInfo.Text = Helpers.FormatErrorsForTextBox(new string[]
					{
						GetString(Resource.String.Err_ApplyJob_Generic)
					});
				}

			}

		}

		/// <summary>
		/// Hides and clears the error text, as a successful result does.
		/// </summary>
		private void UpdateViews()
		{
			tvErrorInfo.Text = "";
			tvErrorInfo.Visibility = ViewStates.Gone;
		}

		public void UploadProgressChanged(object sender, System.Net.UploadProgressChangedEventArgs e)
		{
		}

		public void UploadCompleted(object sender, System.Net.UploadFileCompletedEventArgs e)
		{
		}

		private async void BtnPostApplication_Click(object sender, EventArgs e)
		{
			await PostApplication();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			Activity.Finish();
		}

		/// <summary>
		/// The model, including the cached CV path and its name, is written into the saved state
		/// for LoadModel to restore.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			SaveModel(outState);
		}

		/// <summary>
		/// A null bundle is skipped.
		/// </summary>
		private void SaveModel(Bundle bundle)
		{
			if (bundle != null)
			{
				bundle.PutString(ApplyJobModelKey, JsonConvert.SerializeObject(applyJobModel));
			}
		}

		/// <summary>
		/// The model must be loaded before the views are filled, because UpdateCVButtons reads Job
		/// and ApplicantProfile.
		/// </summary>
		public override async void OnTokenAcquired()
		{
			await UpdateModel();
			UpdateCVButtons();
		}

		/// <summary>
		/// Offline, nothing is fetched and the views keep what the model already holds. A non-OK
		/// status or a null profile, and likewise a null job, throws an ApiException that ends in
		/// ShowLoadError. Any other exception is not caught here.
		/// </summary>
		private async Task UpdateModel()
		{
			if (RealHostActivity.IsNetworkConnected())
			{
				RealHostActivity.ShowSpinner(true);
				try
				{
					var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
					var profileResult = await client.GetBearerToken();
					if ((profileResult.Item1 != HttpStatusCode.OK) || profileResult.Item2 == null)
						throw new ApiException(profileResult.Item1, "", true);
					applyJobModel.ApplicantProfile = profileResult.Item2;

					// The job detail is fetched with a client built from an empty authorization
					// string and a null host.
					var anonClient = ClientFact.FetchList("", 0, null, default(CancellationToken));
					applyJobModel.Job = await anonClient.GetJobDetail(applyJobModel.ItemID);
					if (applyJobModel.Job == null)
						throw new ApiException(HttpStatusCode.InternalServerError, "", true);
				}
				catch (ApiException exp)
				{
					ShowLoadError(exp.ErrorMessage);
				}
				// The spinner is hidden only if the network is still connected at this point.
				if (this.RealHostActivity.IsNetworkConnected())
				{
					RealHostActivity.ShowSpinner(false);
				}
			}

		}

		/// <summary>
		/// What the form is for: the job, the applicant's profile and a newly picked CV.
		/// </summary>
		ApplyJobViewModel applyJobModel = new ApplyJobViewModel();

		/// <summary>
		/// A null bundle or a missing key leaves the current model in place, which is the fresh
		/// ApplyJobViewModel from the field initializer.
		/// </summary>
		private void LoadModel(Bundle bundle)
		{
			string json = bundle?.GetString(ApplyJobModelKey);
			if (json != null)
			{
				applyJobModel = JsonConvert.DeserializeObject<ApplyJobViewModel>(json);
			}
		}

		/// <summary>
		/// The edits keep their own text across a recreation; the job and the CV choice come from
		/// the model.
		/// </summary>
		private void RestoreViews()
		{
			UpdateCVButtons();
		}

		/// <summary>
		/// Shows the job; the status and education choices, set to the applicant's profile; and the
		/// CV choices in ECVOption order, so that a choice's position is its option: none, the CV on
		/// the profile, the newly picked file. A picked file is chosen.
		/// </summary>
		private void UpdateCVButtons()
		{
			// These texts are null until UpdateModel has loaded the job.
			tvHeaderName.Text = applyJobModel.Job?.JobTitle;
			tvHeaderADName.Text = applyJobModel.Job?.Company;
			ivHeaderCompanyLogo.LoadImage(applyJobModel.Job?.LogoUrl);
			var cache = ((PageLoader)ServiceLocator.Api).Cache;
			// The rows run from value 0 through the last enum value passed in. The selection is
			// the profile's value cast to a position, so value 2 selects row 2, and with no
			// profile Undefined is selected.
			spinEmploymentStatus.Adapter = ByValue(cache.GetCandidateStatus(), (int)ECandidateStatus.NotSearching);
			spinEmploymentStatus.SetSelection((int)(applyJobModel.ApplicantProfile?.JobStatus ?? ECandidateStatus.Undefined));
			spinEducationLevel.Adapter = ByValue(cache.GetEducation(), (int)EEducationLevel.PostGrad);
			spinEducationLevel.SetSelection((int)(applyJobModel.ApplicantProfile?.EducationLevel ?? EEducationLevel.Undefined));
			var options = new List<string>
			{
				GetString(Resource.String.cv_options_none),
				applyJobModel.ApplicantProfile?.CVFileName ?? "",
				applyJobModel.NewCVFileOriginalName
			};
			spinCVOption.Adapter = new ArrayAdapter<string>(Context, Resource.Layout.spinner_item, options);
			// With no picked file None is selected, even when the profile has a CV.
			spinCVOption.SetSelection(string.IsNullOrEmpty(applyJobModel.NewCVFilePath) ? (int)ECVOption.None : (int)ECVOption.NewUpload);
		}

		/// <summary>
		/// The reference list's names by their id, from 0 to last, so that a row's position is the
		/// value it stands for.
		/// </summary>
		private ArrayAdapter<string> ByValue(List<StringId> items, int last)
		{
			// For example, items with ids 0, 1 and 3 and last 3 give [name0, name1, "", name3].
			// Ids above last are dropped, and for duplicate ids List.Find takes the first match.
			var names = Enumerable.Range(0, last + 1).Select(i => items.Find(s => s.Id == i)?.Item ?? "").ToList();
			return new ArrayAdapter<string>(Context, Resource.Layout.spinner_item, names);
		}

		/// <summary>
		/// The picked CV's copy in the cache, or "" when there is none.
		/// </summary>
		private static string GetCurrentNewCVFilePath(ApplyJobViewModel model)
		{
			// File.Exists is false for a null or empty path, so "" is returned when nothing was
			// picked.
			return System.IO.File.Exists(model.NewCVFilePath) ? model.NewCVFilePath : "";
		}

		/// <summary>
		/// A failed submission: Result holds the server's reply, or null when none came.
		/// </summary>
		class ApplyJobException : Exception
		{
			/// <summary>
			/// Null when the parameterless constructor was used.
			/// </summary>
			public ApplyJobResult Result { get; }

			public ApplyJobException()
			{
			}

			public ApplyJobException(ApplyJobResult result)
			{
				Result = result;
			}
		}
	}
}

/*
 * Drives a password-recovery screen in four stages: find an account by email, send a verification
 * code to that address, check the code the user types, then post a new password. One command takes
 * a string parameter that picks the step, and the flags isValidate, isUser, isShowEntryCode and
 * isDefaultView are switched so the bound view shows one stage at a time. The steps pass data
 * through fields. The email lookup fills infoEmployee, the send step stores the server's code in
 * responseCode, and the save step reads the tenant and login ids from infoEmployee. The steps
 * therefore only work in that order. Init sets the first stage and the header.
 */
using Xamarin.Forms;
using System.Linq;
using Acr.UserDialogs;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.Modelo;
using Xamarin.Forms.Internals;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Plugin.SecureStorage;
using Microsoft.AppCenter.Crashes;
using FreshMvvm;






namespace Renmetor.PageModels.Security
{
    public class RecoveryAccountPageModel : BasePageModel
    {
        /// <summary>
        /// Counts wrong code entries. It only ever goes up by one, and nothing here resets it, so
        /// the third mismatch in this page model's life closes the page.
        /// </summary>
        int tried = 0;
		private ImageSource _imageUser;
		public ImageSource ImageUser
		{
			get { return _imageUser; }
			set
			{
				// Like the setters below, this one returns early on an equal value, so bindings
				// are only notified of real changes.
				if (Equals(_imageUser, value))
				{
					return;
				}
				_imageUser = value;
				RaisePropertyChanged("ImageUser");
			}
		}
		private bool _isValidate;
		/// <summary>
		/// Email-entry stage. Init sets it to true, and it goes false once a user is found by
		/// email.
		/// </summary>
		public bool isValidate
		{
			get { return _isValidate; }
			set
			{
				if (_isValidate == value)
				{
					return;
				}
				_isValidate = value;
				RaisePropertyChanged("isValidate");
			}
		}
		private bool _isUser;
		/// <summary>
		/// Found-user stage showing image and name. It is set after a successful lookup and cleared
		/// once the code has been sent.
		/// </summary>
		public bool isUser
		{
			get { return _isUser; }
			set
			{
				if (_isUser == value)
				{
					return;
				}
				_isUser = value;
				RaisePropertyChanged("isUser");
			}
		}
		private bool _isShowEntryCode;
		/// <summary>
		/// Code-entry stage, shown after the server has returned a code.
		/// </summary>
		public bool isShowEntryCode
		{
			get { return _isShowEntryCode; }
			set
			{
				if (_isShowEntryCode == value)
				{
					return;
				}
				_isShowEntryCode = value;
				RaisePropertyChanged("isShowEntryCode");
			}
		}
		private bool _isDefaultView;
		/// <summary>
		/// New-password stage, shown only after a correct code.
		/// </summary>
		public bool isDefaultView
		{
			get { return _isDefaultView; }
			set
			{
				if (_isDefaultView == value)
				{
					return;
				}
				_isDefaultView = value;
				RaisePropertyChanged("isDefaultView");
			}
		}
		private string _userName;
		public string userName
		{
			get { return _userName; }
			set
			{
				if (string.Equals(_userName, value, System.StringComparison.Ordinal))
				{
					return;
				}
				_userName = value;
				RaisePropertyChanged("userName");
			}
		}
		private string _email;
		public string Email
		{
			get { return _email; }
			set
			{
				if (string.Equals(_email, value, System.StringComparison.Ordinal))
				{
					return;
				}
				_email = value;
				RaisePropertyChanged("Email");
			}
		}
		private string _code;
		/// <summary>
		/// Compared ordinally with responseCode in the insertCode step.
		/// </summary>
		public string code
		{
			get { return _code; }
			set
			{
				if (string.Equals(_code, value, System.StringComparison.Ordinal))
				{
					return;
				}
				_code = value;
				RaisePropertyChanged("code");
			}
		}

		private string _newPassword;
		public string NewPassword
		{
			get { return _newPassword; }
			set
			{
				if (string.Equals(_newPassword, value, System.StringComparison.Ordinal))
				{
					return;
				}
				_newPassword = value;
				RaisePropertyChanged("NewPassword");
			}
		}

		private string _confirmPassword;
		public string ConfirmPassword
		{
			get { return _confirmPassword; }
			set
			{
				if (string.Equals(_confirmPassword, value, System.StringComparison.Ordinal))
				{
					return;
				}
				_confirmPassword = value;
				RaisePropertyChanged("ConfirmPassword");
			}
		}

		private Command _RecoveryAccountCommand;
		public Command RecoveryAccountCommand
		{
			get { return _RecoveryAccountCommand; }
			set
			{
				if (Equals(_RecoveryAccountCommand, value))
				{
					return;
				}
				_RecoveryAccountCommand = value;
				RaisePropertyChanged("RecoveryAccountCommand");
			}
		}

		public RecoveryAccountPageModel()
        {
			// The parameter selects the step: email, recovery, insertCode, save or close. Any
			// other value falls to default and does nothing.
			RecoveryAccountCommand = new Command<string>(async (parameter) =>
			{
				switch (parameter)
				{
					case "recovery":
						// Declining the confirmation leaves the current stage unchanged and sends
						// nothing.
						if (await new Renmetor.Pages.ContentViews.PopupView.MessageBoxQuestion(MESSAGE_SEND_CODE_EMAIL + " " + Email).Show())
						{
							UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
							try
							{
								// The email is escaped for the query string. A non-empty reply is
								// taken as the code itself and kept for comparison.
								var result = await Renmetor.Services.RestClient.Get<string>("Suppliapi/userLogin/SendEmailCodeValidate?tenantId=" +Renmetor.Helpers.Constants.tenantData.ToString()+"&email="+System.Uri.EscapeDataString(Email ?? ""),Renmetor.Helpers.Constants.demoUser, Renmetor.Helpers.Constants.demoPass);
								if (!string.IsNullOrEmpty(result))
								{
									UserDialogs.Instance.HideLoading();
									await new MessageBox("belneren_basic_icons_attention", CONFIRM_SEND_CODE_EMAIL + " " + Email, "belneren_basic_icons_line_arrow_right").Show();
									responseCode = result;
									isUser = false;
									isShowEntryCode = true;
									UserDialogs.Instance.HideLoading();
								}
								else
								{
									await new MessageBox("belneren_basic_icons_attention", ERROR_SEND_CODE_EMAIL + " " + Email, "belneren_basic_icons_line_arrow_right").Show();
									UserDialogs.Instance.HideLoading();
								}
								result = null;
							}
							catch (System.Exception ex)
							{
								UserDialogs.Instance.HideLoading();
								Crashes.TrackError(ex);

							}
						}
						break;

                    case "insertCode":
						// Empty codes and codes shorter than four characters get the same message,
						// so "123" is rejected before any comparison.
						if (string.IsNullOrEmpty(code)){
						
							await new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", VALIDATE_CODE_LENGHT + " " + Email, "belneren_basic_icons_line_arrow_right").Show();
							return;
						}
						if (code.Length < 4)
						{
							await new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", VALIDATE_CODE_LENGHT + " " + Email, "belneren_basic_icons_line_arrow_right").Show();
							return;
						}
						// If no code was ever received, responseCode is still "" and a code of at
						// least four characters can never match it, so every attempt counts toward
						// the limit.
						if (responseCode.Equals(code))
						{
							await new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", SUCCESS_VALIDATE_CODE + " " + Email, "belneren_basic_icons_line_arrow_right").Show();
							isShowEntryCode = false;
							isDefaultView = true;
						}
						else
						{
							tried = tried + 1;
							// Exact equality works because tried rises by one per mismatch: the
							// first two misses show a retry message, and the third pops the page.
							if (tried == 3)
							{
								await new MessageBox("belneren_basic_icons_attention", MAX_TRIED_CODE_VALIDATE, "belneren_basic_icons_line_arrow_right").Show();
								await this.CoreMethods.PopPageModel(false, true);
								return;
							}
							await new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NOT_VALIDATE_MESSAGE_CODE, "belneren_basic_icons_line_arrow_right").Show();
						}
                        break;

                    case "save":
						// Checks run in order: non-empty, matches the confirmation, then strength.
						// Each failure hides the loader and shows its own message.
						if (!string.IsNullOrEmpty(NewPassword))
						{
							UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
							if (NewPassword.Equals(ConfirmPassword))
							{
								// Needs at least one uppercase letter, one digit and eight
								// characters. "Abcdefg1" passes, while "abcdefg1" fails for
								// lacking an uppercase letter.
								if (NewPassword.Cast<char>().Any(char.IsUpper) && NewPassword.Cast<char>().Any(char.IsDigit) && NewPassword.Length >= 8)
								{
									string resultUpdatePass;
									try
									{
										// Uses the ids from the email lookup. If that lookup never
										// filled ResultUser, reading its members throws, and the
										// catch below reports it as an update error.
										resultUpdatePass = await Renmetor.Services.RestClient.Post<string>("Suppliapi/userLogin/UpdatePassword?tenantId=" + infoEmployee.ResultUser.tenantId.ToString() + "&userLoginId=" + infoEmployee.ResultUser.userLoginId.ToString() + "&password=" + System.Uri.EscapeDataString(NewPassword), null, Renmetor.Helpers.Constants.demoUser, Renmetor.Helpers.Constants.demoPass);
									}
									catch (System.Exception ex)
									{
										UserDialogs.Instance.HideLoading();
										Crashes.TrackError(ex);
										await new MessageBox("belneren_basic_icons_attention", ERROR_UPDATE_PASSWORD, "belneren_basic_icons_line_arrow_right").Show();
										return;
									}
									UserDialogs.Instance.HideLoading();
									// An empty reply means success: the user is told to close the
									// session and the page is popped. Any non-empty reply is
									// treated as an error.
									if (string.IsNullOrEmpty(resultUpdatePass))
									{
										UserDialogs.Instance.HideLoading();
										await new MessageBox("belneren_basic_icons_attention", CLOSE_SESSION_FOR_CHANGE_PASSWORD, "belneren_basic_icons_line_arrow_right").Show();
										await this.CoreMethods.PopPageModel(false, true);
									}
									else
									{
										UserDialogs.Instance.HideLoading();
										await new MessageBox("belneren_basic_icons_attention", ERROR_UPDATE_PASSWORD, "belneren_basic_icons_line_arrow_right").Show();
									}
								}
								else
								{
									UserDialogs.Instance.HideLoading();
									await new MessageBox("belneren_basic_icons_attention", VALIDATESTANDARPASSWORD, "belneren_basic_icons_line_arrow_right").Show();

								}
							}
							else
							{
								UserDialogs.Instance.HideLoading();
								await new MessageBox("belneren_basic_icons_attention", NOT_MATCH_CURRENT_PASSWORD, "belneren_basic_icons_line_arrow_right").Show();

							}
							UserDialogs.Instance.HideLoading();

						}
						else
						{
							UserDialogs.Instance.HideLoading();
							await new MessageBox("belneren_basic_icons_attention", VALIDATE_NEW_PASSWORD, "belneren_basic_icons_line_arrow_right").Show();
						}
						break;
                    case "close":
                        // Leaves the screen without changing any stored state.
                        await this.CoreMethods.PopPageModel(false, true);
                        break;
					case "email":
						// The loader is shown before validation, so each early return must hide it
						// first.
						UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
						if (string.IsNullOrEmpty(Email))
						{
							UserDialogs.Instance.HideLoading();
							await new MessageBox("belneren_basic_icons_attention", VALIDATE_EMAIL_FOR_SEARCH, "belneren_basic_icons_line_arrow_right").Show();
							return;
						}
						if (!(Email.IndexOf('@') > 0 && Email.LastIndexOf('.') > Email.IndexOf('@') + 1 && !Email.EndsWith(".")))
						{
							UserDialogs.Instance.HideLoading();
							await new MessageBox("belneren_basic_icons_attention", ValidateFormatEmail, "belneren_basic_icons_line_arrow_right").Show();
							return;
						}
						try
						{
							// A token is requested only when none is stored under this key.
							// Replies of null, "0" or "1" count as failure, which aborts the
							// lookup and resets status.
							if (CrossSecureStorage.Current.GetValue("AthorizationToken", null) == null)
							{
								var token = await Renmetor.Services.RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId=" + Renmetor.Helpers.Constants.tenantData.ToString(), Renmetor.Helpers.Constants.demoUser, Renmetor.Helpers.Constants.demoPass);
								UserDialogs.Instance.HideLoading();
								if (token != null && token != "0" && token != "1")
								{
									UserDialogs.Instance.HideLoading();
									CrossSecureStorage.Current.SetValue("AthorizationToken", token);
								}
								else
								{
									UserDialogs.Instance.HideLoading();
									await new MessageBox("belneren_basic_icons_attention", "Usuario Incorrecto.", "belneren_basic_icons_line_arrow_right").Show();
									status = 0;
									return;
								}
							}
							// A null result shows the not-found message and leaves the email stage
							// in place.
							infoEmployee = await Renmetor.Services.RestClient.Get<InfoEmployee>("Suppliapi/Login/GetUserByEmailAndTenant?email=" + System.Uri.EscapeDataString(Email) + "&tenantId=" + Renmetor.Helpers.Constants.tenantData.ToString(), Renmetor.Helpers.Constants.demoUser, Renmetor.Helpers.Constants.demoPass);
							if (infoEmployee != null)
							{
								UserDialogs.Instance.HideLoading();
								// Moves from the email stage to the found-user stage once the
								// image and name are set.
								ImageUser = fill_object.convertToImageProfile(infoEmployee.ResultEmployee.image);
								userName = infoEmployee.ResultUser.userName;
								isValidate = false;
								isUser = true;
							}
							else
							{
								UserDialogs.Instance.HideLoading();
								await new MessageBox("belneren_basic_icons_attention", NOT_FOUND_USER_FOR_EMAIL, "belneren_basic_icons_line_arrow_right").Show();
							}
							UserDialogs.Instance.HideLoading();
						}
						catch (System.Exception ex)
						{
							// Lookup errors are logged without a message, so the user stays on the
							// email stage.
							UserDialogs.Instance.HideLoading();
							Crashes.TrackError(ex);
						}
						break;
					default:
						break;
				}
			});
			// The status flag ignores repeated taps while a pop is in progress. The finally block
			// sets it back to 0 even if the pop throws, and the outer catch then shows a generic
			// error.
			BackCommand = new Command(async () =>
			{
				try
				{
					if (status == 0)
					{
						status = 1;
						try
						{
							await this.CoreMethods.PopPageModel(false, true);
						}
						finally
						{
							status = 0;
						}
					}
				}
				catch (System.Exception ex)
				{
					await new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
					Crashes.TrackError(ex);
				}

			});
		}
		/// <summary>
		/// Holds the login record and employee row returned by the email lookup; the save step
		/// reads its ids.
		/// </summary>
		public class InfoEmployee
		{
			public Renmetor.Modelo.userLogin ResultUser { get; set; }
			public Renmetor.Modelo.SQL.vw_employees ResultEmployee { get; set; }
		}
		/// <summary>
		/// Starts as an empty instance, so the field is not null before the lookup, but both of its
		/// members are.
		/// </summary>
		private InfoEmployee infoEmployee = new InfoEmployee();
		/// <summary>
		/// Stays "" until the recovery step stores the server's code.
		/// </summary>
		private string responseCode = "";

		/// <summary>
		/// Resets the view to the email-entry stage with every later stage hidden.
		/// </summary>
		public override void Init(object initData)
		{
			base.Init(initData);
			IsOneTitle = true;
			IsTwoTitles = false;
			TitleHeader = CHANGE_PASSWORD;
			Icon = "";
			isValidate = true;
			isUser = false;
			isShowEntryCode = false;
			isDefaultView = false;
		}
}
}

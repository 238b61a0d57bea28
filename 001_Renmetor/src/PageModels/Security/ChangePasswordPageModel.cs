/*
 * View model for a password change screen with two routes: the user either types the current
 * password, or asks for a code by email, enters it, and then sets a new password. One command
 * takes a string parameter from the view and picks the action: "close", "insertCode", "recovery"
 * or "save". The three flags isDefaultView, isValidate and isShowEntryCode decide which panel
 * shows and whether saving asks for the current password. Saving runs ValidatePassword, then
 * ChangePassword, and on success CloseCurrentSession, which sends the user back to login. Three
 * wrong codes also end the session.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Login;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Security
{
	public class ChangePasswordPageModel : BasePageModel
	{
		#region Parameters

		/// <summary>
		/// Holds the code returned by the email request, and "insertCode" compares the user's entry
		/// against it. It starts empty, and empty input is rejected before the comparison, so no
		/// entry can match until a code has been sent.
		/// </summary>
		string responseCode = "";
		/// <summary>
		/// Counts wrong codes entered while this page model lives. When the count reaches exactly
		/// 3, the session is closed.
		/// </summary>
		int tried;

		#endregion Parameters

		#region Constructor		

		Command changePasswordCommand;
		public Command ChangePasswordCommand
		{
			get { return changePasswordCommand; }
			set
			{
				if (Equals(changePasswordCommand, value))
					return;
				changePasswordCommand = value;
				RaisePropertyChanged(nameof(ChangePasswordCommand));
			}
		}

		/// <summary>
		/// The setter compares through the getter, so assigning the current value raises no change
		/// event. The other two flag properties work the same way.
		/// </summary>
		bool isShowEntry_Code;
		public bool isShowEntryCode
		{
			get { return isShowEntry_Code; }
			set
			{
				if (isShowEntryCode == value)
					return;
				isShowEntry_Code = value;
				RaisePropertyChanged(nameof(isShowEntryCode));
			}
		}
		bool isDefault_View;
		public bool isDefaultView
		{
			get { return isDefault_View; }
			set
			{
				if (isDefaultView == value)
					return;
				isDefault_View = value;
				RaisePropertyChanged(nameof(isDefaultView));
			}
		}

		/// <summary>
		/// When true, saving first checks the current password. It is set false when a code is sent
		/// and after a code matches, so the recovery route saves without the current password.
		/// </summary>
		bool is_Validate;
		public bool isValidate
		{
			get { return is_Validate; }
			set
			{
				if (isValidate == value)
					return;
				is_Validate = value;
				RaisePropertyChanged(nameof(isValidate));
			}
		}

		string name;
		public string Name
		{
			get { return name; }
			set
			{
				if (string.Equals(name, value, StringComparison.Ordinal))
					return;
				name = value;
				RaisePropertyChanged(nameof(Name));
			}
		}

		string codePassword;
		public string code
		{
			get { return codePassword; }
			set
			{
				if (string.Equals(codePassword, value, StringComparison.Ordinal))
					return;
				codePassword = value;
				RaisePropertyChanged(nameof(code));
			}
		}

		string currentPassword;
		public string CurrentPassword
		{
			get { return currentPassword; }
			set
			{
				if (string.Equals(currentPassword, value, StringComparison.Ordinal))
					return;
				currentPassword = value;
				RaisePropertyChanged(nameof(CurrentPassword));
			}
		}

		string newPassword;
		public string NewPassword
		{
			get { return newPassword; }
			set
			{
				if (string.Equals(newPassword, value, StringComparison.Ordinal))
					return;
				newPassword = value;
				RaisePropertyChanged(nameof(NewPassword));
			}
		}

		string confirmPassword;
		public string ConfirmPassword
		{
			get { return confirmPassword; }
			set
			{
				if (string.Equals(confirmPassword, value, StringComparison.Ordinal))
					return;
				confirmPassword = value;
				RaisePropertyChanged(nameof(ConfirmPassword));
			}
		}

		ImageSource imageUser;
		public ImageSource ImageUser
		{
			get { return imageUser; }
			set
			{
				if (Equals(imageUser, value))
					return;
				imageUser = value;
				RaisePropertyChanged(nameof(ImageUser));
			}
		}

		public ChangePasswordPageModel()
		{
			// Any parameter other than the four handled cases does nothing.
			ChangePasswordCommand = new Command<string>(async (parameter) =>
			{
				switch (parameter)
				{
					case "close":
						await this.CoreMethods.PopPageModel(false, true);
						break;
					case "insertCode":
						if (string.IsNullOrEmpty(code))
						{
							MessageBox mbEmpCode = new MessageBox("belneren_basic_icons_ok", VALIDATE_CODE_LENGHT, "belneren_basic_icons_line_arrow_right");
							await mbEmpCode.Show();
						}
						else if (code.Length < 4)
						{
							MessageBox messageBoxCodeLenght = new MessageBox("belneren_basic_icons_ok", VALIDATE_CODE_LENGHT, "belneren_basic_icons_line_arrow_right");
							await messageBoxCodeLenght.Show();
						}
						else if (responseCode.Equals(code))
						{
							MessageBox messageBoxSuccessCode = new MessageBox("belneren_basic_icons_ok", SUCCESS_VALIDATE_CODE, "belneren_basic_icons_line_arrow_right");
							await messageBoxSuccessCode.Show();
							// After a matching code the default form returns with isValidate still
							// false, so "save" goes straight to ValidatePassword.
							isDefaultView = true;
							isValidate = false;
							isShowEntryCode = false;
						}
						else
						{
							tried++;
							// Wrong entries raise tried to 1 and then 2, each with a retry
							// message. The third wrong entry shows the limit message and closes
							// the session.
							if (tried == 3)
							{
								MessageBox mbNotifyBadUser = new MessageBox("belneren_basic_icons_ok", MAX_TRIED_CODE_VALIDATE, "belneren_basic_icons_line_arrow_right");
								await mbNotifyBadUser.Show();
								CloseCurrentSession();
							}
							else
							{
								MessageBox messageBoxNotValidateCode = new MessageBox("belneren_basic_icons_ok", NOT_VALIDATE_MESSAGE_CODE, "belneren_basic_icons_line_arrow_right");
								await messageBoxNotValidateCode.Show();
							}
						}
						break;
					case "recovery":
						MessageBoxQuestion mbQuestionsRecorevy = new MessageBoxQuestion(MESSAGE_SEND_CODE_EMAIL + " " + variablesGlobal.current_employee.email);
						// The request is sent only if the user accepts the question that shows
						// their email address.
						if (await mbQuestionsRecorevy.Show())
						{
							UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
							// The email is URL-escaped, and a null email is sent as an empty
							// string. The request uses the connected user's credentials.
							string sentCode = await RestClient.Get<string>("Suppliapi/userLogin/SendEmailCodeValidate?tenantId=" + Constants.tenantData + "&email=" +
							                          Uri.EscapeDataString(variablesGlobal.current_employee.email ?? ""), userConnected.userName,
									userConnected.password);
							// A non-empty reply is taken as the code itself. It is stored for
							// "insertCode", and the code entry panel replaces the other views.
							if (!string.IsNullOrEmpty(sentCode))
							{
								UserDialogs.Instance.HideLoading();
								MessageBox mbSuccessSend = new MessageBox("belneren_basic_icons_ok", CONFIRM_SEND_CODE_EMAIL + " " + variablesGlobal.current_employee.email, "belneren_basic_icons_line_arrow_right");
								await mbSuccessSend.Show();
								responseCode = sentCode;
								isDefaultView = false;
								isValidate = false;
								isShowEntryCode = true;
							}
							else
							{
								UserDialogs.Instance.HideLoading();
								MessageBox mbErrorSend = new MessageBox("belneren_basic_icons_ok", ERROR_SEND_CODE_EMAIL, "belneren_basic_icons_line_arrow_right");
								await mbErrorSend.Show();
							}
						}
						break;
					case "save":
						if (isValidate)
						{
							if (string.IsNullOrEmpty(CurrentPassword))
							{
								MessageBox mbCurrentEmpty = new MessageBox("belneren_basic_icons_ok", VALIDATE_EMPYCURRENT_PASSWORD, "belneren_basic_icons_line_arrow_right");
								await mbCurrentEmpty.Show();
							}
							else
							{
								// The entry is compared with the password stored for the connected
								// user, using ordinal, case-sensitive equality.
								if (CurrentPassword.Equals(userConnected.password))
								{
									ValidatePassword();
								}
								else
								{
									MessageBox messageBoxNotValidateCode = new MessageBox("belneren_basic_icons_ok", ERROR_CURRENT_PASSWORD, "belneren_basic_icons_line_arrow_right");
									await messageBoxNotValidateCode.Show();
								}
							}
						}
						else
						{
							ValidatePassword();
						}
						break;
				}
			});
		}

		#endregion Constructor

		#region LifeCycle

		public override void Init(object initData)
		{
			base.Init(initData);
			IsOneTitle = true;
			IsTwoTitles = false;

			TitleHeader = CHANGE_PASSWORD;
			Icon = "";

			isDefaultView = true;
			isValidate = true;
			isShowEntryCode = false;
			Name = variablesGlobal.current_employee.name;
			ImageUser = (ImageSource)initData;
		}

		#endregion LifeCycle

		/// <summary>
		/// Being async void, callers such as the command handler do not wait for it, so its message
		/// boxes can appear after the handler has returned.
		/// </summary>
		async void ValidatePassword()
		{
			if (string.IsNullOrEmpty(NewPassword))
			{
				MessageBox mbNewEmptyPassword = new MessageBox("belneren_basic_icons_ok", VALIDATE_NEW_PASSWORD, "belneren_basic_icons_line_arrow_right");
				await mbNewEmptyPassword.Show();
			}
			else
			{
				// Requires at least one uppercase letter, at least one digit and at least 8
				// characters. For example, "Password1" passes, "password1" fails for lack of an
				// uppercase letter, and "Pass1" fails on length.
				if (NewPassword.Any(char.IsUpper) && NewPassword.Any(char.IsDigit) && NewPassword.Length >= 8)
				{
					// A null ConfirmPassword never equals a non-empty NewPassword, so this shows
					// the mismatch message.
					if (NewPassword.Equals(ConfirmPassword))
					{
						ChangePassword();
					}
					else
					{
						MessageBox mbNotMatchPassword = new MessageBox("belneren_basic_icons_ok", NOT_MATCH_CURRENT_PASSWORD, "belneren_basic_icons_line_arrow_right");
						await mbNotMatchPassword.Show();
					}
				}
				else
				{
					UserDialogs.Instance.HideLoading();
					MessageBox mbConditionsValidate = new MessageBox("belneren_basic_icons_attention", VALIDATESTANDARPASSWORD, "belneren_basic_icons_line_arrow_right");
					await mbConditionsValidate.Show();
				}
			}
		}

		async void ChangePassword()
		{
			// The new password travels URL-escaped in the query string, together with the
			// connected user's tenant and login ids. No request body is sent.
			string url = "Suppliapi/userLogin/UpdatePassword?tenantId=" + userConnected.tenantId + "&userLoginId=" + userConnected.userLoginId +
						 "&password=" + Uri.EscapeDataString(NewPassword ?? "");

			// A null or empty reply counts as success. The session is then closed so the user logs
			// in again with the new password.
			if (string.IsNullOrEmpty(await RestClient.Post<string>(url, null, userConnected.userName, userConnected.password)))
			{
				MessageBox mbCloseSessionForNewPassword = new MessageBox("belneren_basic_icons_ok", CLOSE_SESSION_FOR_CHANGE_PASSWORD, "belneren_basic_icons_line_arrow_right");
				await mbCloseSessionForNewPassword.Show();
				CloseCurrentSession();
			}
			else
			{
				MessageBox mbErrorUpdatePassword = new MessageBox("belneren_basic_icons_ok", ERROR_UPDATE_PASSWORD, "belneren_basic_icons_line_arrow_right");
				await mbErrorUpdatePassword.Show();
			}
		}

		/// <summary>
		/// Ends the session in a fixed order: mark the device inactive on the server, then clear
		/// local user data and the login flag, then open the login page.
		/// </summary>
		async void CloseCurrentSession()
		{
			try
			{
				UserDialogs.Instance.ShowLoading(CLOSE_SESSION, MaskType.Black);
				// When offline, the server update is skipped, but local data is still cleared and
				// the login page still opens.
				if (await cn.CheckConnect())
				{
					// Looks up the local device record for the current user and tenant. If none
					// exists, nothing is sent to the server.
					AppDevice DevActual = db.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId &&
					                                                        a.tenantId == userConnected.tenantId);

					if (DevActual != null)
					{
						DevActual.active = false;
						await RestClient.Post<AppDevice>(Constants.PostDevice, DevActual, userConnected.userName,
							userConnected.password);
					}
				}
				db.CleanUserLog();
				// A value of "0" under "isLogin" in secure storage marks that no user is logged
				// in.
				CrossSecureStorage.Current.SetValue("isLogin", "0");
				variablesGlobal.current_employee = null;
			    await this.CoreMethods.PushPageModel<LoginEcommercePageModel>(false, false, true);
				UserDialogs.Instance.HideLoading();
			}
			catch (Exception error)
			{
				UserDialogs.Instance.HideLoading();
				Crashes.TrackError(error);
			}
		}
	}
}

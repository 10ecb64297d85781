/*
 * Holds SMTP settings as public fields, starting with empty strings, port 0 and SSL off.
 */
namespace GuestManagerCommon
{
	public class SiteEmailParams
	{
		public SiteEmailParams()
		{
			SMTP			= "";
			PortSMTP		= 0;
			SMTPSSL			= false;
			UserName		= "";
			Password		= "";
		}

		public string	SMTP;
		public int		PortSMTP;
		public bool		SMTPSSL;
		public string	UserName;
		public string	Password;
	}
}

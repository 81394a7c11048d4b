// Stand-in for Indy for .NET (Indy.Sockets.IndySMTP): the one-call SMTP send that the studio's error report uses,
// handed on to .NET's own SMTP client (System.Net.Mail).
using System.Net.Mail;

namespace Indy.Sockets.IndySMTP
{
	public class SMTP
	{
		public int Port = 25;

		// Sends one plain-text mail; ASMTP, when given, is the client whose port is used.
		public static void QuickSend(SMTP ASMTP, string AHost, string ASubject, string ATo, string AFrom, string AText)
		{
			SmtpClient client = new SmtpClient(AHost, ASMTP != null ? ASMTP.Port : 25);
			using (MailMessage msg = new MailMessage(AFrom, ATo, ASubject, AText))
				client.Send(msg);
		}
	}
}

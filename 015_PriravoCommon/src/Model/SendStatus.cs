/*
 * Tracks a transmission state: not sent, sent, received, failed or in progress, each with Russian
 * Description attribute text.
 */
using System.ComponentModel;

namespace Priravo.Common.Model
{
	public enum SendStatus
	{
		[Description("Не отсылалось")]
		None,
		[Description("Отправлено")]
		Sent,
		[Description("Принято")]
		Recieved,
		[Description("Ошбика передачи")]
		Fail,
		[Description("В процессе передачи")]
		InProgress
	}
}

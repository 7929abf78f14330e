/*
 * Maps redirect codes to Link values: two pairs of codes share a target, unknown codes fall back
 * to TO_NOWHERE, and the public constants double as the switch labels.
 */
using System;
using Ixtania.XForms.Utils.Enum;

namespace Ixtania.XForms.Utils
{
	public class LinkRecognizer
	{
		public const string TO_REGISTER = "TO_REG";
		public const string TO_CLIENT = "TO_CLI";
		public const string TO_CLIENT_RENEW = "TO_RENOV";
		public const string TO_ADMIN = "TO_ADM";
		public const string TO_EMP = "TO_EMP";
		public const string TO_FICHA_ADM = "TO_FICHA_ADM";
		public const string TO_FICHA_EMP = "TO_FICHA_EMP";
		public const string TO_INF_ADM = "TO_INF_ADM";
		public const string TO_INF_EMP = "TO_INF_EMP";

		public const string TO_CHANGE_PASS = "TO_CHANGE_PASS";

		public static Link Recognize(string link)
		{
			try
			{
				// A null link matches no case and reaches the default, so it also yields
				// TO_NOWHERE.
				switch (link)
				{
					// TO_ADM and TO_FICHA_ADM both resolve to TO_FICHA_ADM, and further down
					// TO_EMP and TO_FICHA_EMP both resolve to TO_FICHA_EMP.
					case TO_ADMIN:
                    case TO_FICHA_ADM:
						return Link.TO_FICHA_ADM;
					case TO_INF_ADM:
						return Link.TO_INF_ADM;
					case TO_EMP:
                    case TO_FICHA_EMP:
						return Link.TO_FICHA_EMP;
					case TO_INF_EMP:
						return Link.TO_INF_EMP;
					case TO_REGISTER:
						return Link.TO_REGISTER;
					case TO_CLIENT:
						return Link.TO_CLIENT;
					case TO_CLIENT_RENEW:
						return Link.TO_CLIENT_RENEW;
					case TO_CHANGE_PASS:
						return Link.TO_CHANGE_PASS;
					default:
						return Link.TO_NOWHERE;
				}
			}
			catch (Exception)
			{
				return Link.TO_NOWHERE;
			}

		}
	}
}

/*
 * Picks the Xamarin.Forms control for an info element by testing its runtime type in a fixed
 * order. Blocks and groups are handled in separate branches. Subclasses are tested before their
 * base classes, so the most specific control wins. Address, phone, link and email blocks get a
 * control with an action image whose tap opens the value through Device.OpenUri. A bad value shows
 * a long toast instead of failing. Anything not matched, null included, ends in
 * NotSupportedException.
 */
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Statics;
using System;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class InfoElementFactory
	{
		/// <summary>
		/// Only IconTrapezoidControl uses row and maxRows; every other branch ignores them.
		/// </summary>
		public static View GetInfoBlockControl(IInfoElement infoElement, int row = 0, int maxRows = 0)
		{
			if (infoElement is InfoBlock)
			{
				if(infoElement is AddressInfo)
				{
					return new BlockTextWithActionImageControl<AddressInfo> ((AddressInfo)infoElement, (address) => {
						try
						{
							// Device.OnPlatform runs the first action on iOS and the second on
							// Android. Address.Url is appended unescaped to a maps query.
							Device.OnPlatform(() => Device.OpenUri(new Uri("http://maps.apple.com/maps?daddr=" + address.Url)),
											  () => Device.OpenUri(new Uri("http://maps.google.com/maps?daddr=" + address.Url)));
						}
						catch(Exception)
						{
                            // An invalid Uri or a failed open shows a toast that quotes the
                            // rejected value; the tap does not throw.
                            DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration(string.Format("'{0}' no es una dirección valida.", address.Url));
						}

					}, ImageNames.DIRECTION_ICON);
				}
				else if(infoElement is PhoneInfo)
				{
					return new BlockTextWithActionImageControl<PhoneInfo> ((PhoneInfo)infoElement, (phone) => {
                        try
                        { 
						    // The number is appended as-is after the tel: scheme.
						    Device.OpenUri(new Uri("tel:" + phone.PhoneNumber));
                        }
                        catch (Exception)
                        {
                            DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration(string.Format("'{0}' no es un telefono valido.", phone.PhoneNumber));
                        }
                    }, ImageNames.PHONE_ICON);
				}
				else if(infoElement is UrlInfo)
				{
					return new BlockTextWithActionImageControl<UrlInfo> ((UrlInfo)infoElement, (web) => {
                        try
                        {
                            // The scheme is prepended, so Url is expected without one; a value
                            // that already has a scheme lands in the catch.
                            Device.OpenUri(new Uri("http://" + web.Url));
                        }
                        catch (Exception)
                        {
                            DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration(string.Format("'http://{0}' no es una direccion valida.", web.Url));
                        }
                    }, ImageNames.WEBLINK_ICON);
				}
				else if(infoElement is EmailInfo)
				{
					return new BlockTextWithActionImageControl<EmailInfo> ((EmailInfo)infoElement, (mail) => {
                        try
                        {
                            Device.OpenUri(new Uri("mailto:" + mail.Email));
                        }
                        catch (Exception)
                        {
                            DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration(string.Format("'{0}' no es un email valido.", mail.Email));
                        }
                    }, ImageNames.EMAIL_ICON);
				}
                else if(infoElement is ScaleElementInfo)
                {
                    return new ScaleElementControl((ScaleElementInfo)infoElement);
                }
                else if(infoElement is HelpInfo)
                {
                    return new HelpDisplay((HelpInfo)infoElement);
                }
				else if(infoElement is IconTrapezoidInfo)
				{
					return new IconTrapezoidControl ((IconTrapezoidInfo)infoElement, row, maxRows);
				}
				else if(infoElement is IconFinancialSubtitleInfo)
				{
					return new IconFinancialSubtitleControl ((IconFinancialSubtitleInfo)infoElement);
				}

				else if(infoElement is IconFinancialInfo)
				{
					return new IconFinancialControl ((IconFinancialInfo)infoElement);
				}
				else if(infoElement is IconWithSubtitleInfo)
				{
					return new IconWithSubtitleControl((IconWithSubtitleInfo)infoElement);
				}
                else if(infoElement is ScrollIconInfo)
                {
                    // ScrollIconInfo does not derive from IconInfo; it picks the control by
                    // whether Subtitulo is empty.
                    if(string.IsNullOrEmpty(((ScrollIconInfo)infoElement).Subtitulo))
                    {
                        return new IconControl((ScrollIconInfo)infoElement);
                    } else
                    {
						return new IconWithSubtitleControl((ScrollIconInfo)infoElement);
					}
                    
                }
				else if(infoElement is IconInfo)
				{
                    return new OldIconControl((IconInfo)infoElement);
				}
				else if(infoElement is RestrictedInfo)
				{
					return new RestrictedInfoControl((RestrictedInfo)infoElement);
				}
				else if(infoElement is TextInfo)
				{
					return new TextInfoControl((TextInfo)infoElement, true, true, 18, 15, true);
				}
				else if(infoElement is AreaChartInfo)
				{
					return new AreaChartControl((AreaChartInfo)infoElement, false);
				}
				else if(infoElement is PersonInfo)
				{
					return new LinkDisplayElement ((PersonInfo)infoElement);
				}
                else if(infoElement is LabelBlock)
                {
                    return new LabelInfoControl((LabelBlock)infoElement);
                }
                else if(infoElement is ActionBlock)
                {
                    return new ButtonBlockControl((ActionBlock)infoElement);
                }
				else if (infoElement is EditTextInfo)
				{
					return new EditTextInfoControl((EditTextInfo)infoElement);
				}
				else if (infoElement is PasswordInfo)
				{
					return new PasswordInfoControl((PasswordInfo)infoElement);
				}
			}
			else if(infoElement is InfoGroup)
			{
				// The slide groups derive from TitledInfoGroup, so they are tested first; other
				// titled groups, PosicionamientoFinancieroInfoGroup among them, get
				// TitledInfoGroupControl.
				if(infoElement is HorizontalSlideInfoGroup)
				{
					return new HorizontalScrollControl((HorizontalSlideInfoGroup)infoElement);
				}
				else if (infoElement is CarouselSlideInfoGroup)
				{
					return new CarouselControl((CarouselSlideInfoGroup)infoElement);
				}
				else if (infoElement is TitledInfoGroup)
				{
					return new TitledInfoGroupControl((InfoGroup)infoElement);
				}
			}
			// Reached for unknown types, for a block or group with no matching branch, and for
			// null, because every is test is false on null.
			throw new NotSupportedException("This InfoBlock Type is not supported.");
		}
	}
}

/*
 * Checks that the Android custom renderers mirror their Forms elements. Each step finds or builds
 * a Forms element, gets its native renderer through the Renderer helper, and asserts on native
 * properties or on changes that pass between the native control and the element. The first test
 * walks the running app from login through a search to a company card. The second pushes a modal
 * page holding standalone controls.
 */
using System.Linq;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Widget;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Droid;
using Ixtania.XForms.Droid.Renderers;
using Ixtania.XForms.Pages;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using CheckBox = Ixtania.XForms.Controls.CheckBox;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Ixtania.Tests.Droid
{
    public class RendererTests
    {
        /// <summary>
        /// Settles first so the platform has created the renderer before GetRenderer is asked. The
        /// as cast gives null instead of throwing when the renderer has another type, so a wrong
        /// type shows up as a null reference at the caller.
        /// </summary>
        private static T Renderer<T>(User user, VisualElement element) where T : class
        {
            user.Settle();
            return user.OnMain(() => Platform.GetRenderer(element) as T);
        }

        [Fact]
        public void TheBrowsersTabsSitAtTheBottomAndTheCardsShowTheirBackArrowBlocksAndButtons()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                var browser = user.Find<BrowserPage>(x => true, "the browser");
                var tabs = Renderer<BottomTabbedPageRenderer>(user, browser);
                // The tab strip is taken as the renderer's child at index 1, and each title is
                // read from the tab's custom view through its title resource id.
                var tabLayout = user.OnMain(() => (TabLayout)tabs.GetChildAt(1));
                Assert.Equal(new[] { "EMPRESA", "ADMINISTRADOR" }, user.OnMain(() => Enumerable.Range(0, tabLayout.TabCount)
                    .Select(i => tabLayout.GetTabAt(i).CustomView.FindViewById<TextView>(Resource.Id.bottomNavigationTab_Title).Text).ToArray()));
                // A ScaleY of -1 mirrors the renderer vertically; the test pins this value along
                // with the tab titles.
                Assert.Equal(-1, user.OnMain(() => tabs.ScaleY));
                var navigation = Renderer<CustomNavigationPageRenderer>(user, user.Find<CustomNavigationPage>(x => true, "the navigation"));
                var toolbar = user.OnMain(() => navigation.FindViewById<Toolbar>(Resource.Id.toolbar));
                // On the browser the toolbar has no navigation icon. The same toolbar object is
                // checked again after the card opens, when it must show the back arrow.
                Assert.Null(user.OnMain(() => toolbar.NavigationIcon));

                user.Search("norvanta madrid");
                var results = user.Results;
                user.Until(() => user.Rows<object>(results).Length == 1, "the result");
                // The cancel button's native control must not force its text to capitals.
                Assert.False(Renderer<GenericButtonRenderer>(user, user.Find<Button>(x => x.Text == "Cancelar", "the cancel button")).Control.AllCaps);
                user.TapRow(results, 0);
                user.Until(() => user.Page is CompanyMasterPage, "the card");
                user.Settle();
                Assert.Equal(Resource.Drawable.ic_arrow_back, user.OnMain(() => toolbar.NavigationIcon.ResourceId));

                // Setting the native editor's text must leave the previous text in place, so the
                // text block cannot be changed from the native side.
                var editor = Renderer<ExtendedEditorRenderer>(user, user.Find<ExtendedEditor>(x => true, "a text block")).Control;
                var text = user.OnMain(() => editor.Text);
                user.OnMain(() => editor.Text = "otro texto");
                Assert.Equal(text, user.OnMain(() => editor.Text));
                // The canvas keeps a Drawn list, and a single Draw of the shape must leave exactly
                // one entry in it.
                var canvas = new Canvas();
                var shape = Renderer<ShapeRenderer>(user, user.Find<ShapeView>(x => true, "a shape")).Control;
                user.OnMain(() => shape.Draw(canvas));
                Assert.Single(canvas.Drawn);
            });
        }

        [Fact]
        public void TheEntryTheCheckBoxTheScrollBarsAndTheUnderlineFollowTheirElements()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var pressed = 0;
                // The entry counts KeyButtonPressed calls, so the editor action below can be shown
                // to fire it exactly once.
                var entry = new CustomEntry(CustomReturnButtonEnum.SEARCH) { KeyButtonPressed = (s, e) => pressed++ };
                var checkBox = new CheckBox();
                var scroll = new ScrollViewCustomBar(new HorizontalSlideInfoGroup());
                var label = new UnderlinedLabel { Text = "Cambiar contraseña" };
                // The four controls go on a modal page over the running app, so the platform
                // creates their renderers the same way it does for app pages.
                user.OnMain(() => user.Application.MainPage.Navigation.PushModalAsync(new ContentPage { Content = new StackLayout { Children = { entry, checkBox, scroll, label } } }));

                var nativeEntry = Renderer<CustomEntryRenderer>(user, entry).Control;
                Assert.Equal(Android.Views.InputMethods.ImeAction.Search, nativeEntry.ImeOptions);
                // Firing the Search action must raise KeyButtonPressed once and record a single
                // hide event on the input method.
                user.OnMain(() => nativeEntry.OnEditorAction(Android.Views.InputMethods.ImeAction.Search));
                Assert.Equal(1, pressed);
                Assert.Equal(new[] { "hide" }, Android.Emulator.InputMethodEvents);

                // The checked state must flow both ways: from native to element, and then from
                // element back to native.
                var nativeCheckBox = Renderer<CheckBoxRenderer>(user, checkBox).Control;
                Assert.Equal(Resource.Drawable.checkbox_button, nativeCheckBox.ButtonDrawable);
                user.OnMain(() => nativeCheckBox.Checked = true);
                Assert.True(checkBox.IsToggled);
                user.OnMain(() => checkBox.IsToggled = false);
                Assert.False(nativeCheckBox.Checked);

                var bars = Renderer<ScrollViewCustomBarRenderer>(user, scroll);
                // The scroll-bar flags are read after a padding change, so they must hold once the
                // element has been updated, not only when the renderer was created.
                user.OnMain(() => scroll.Padding = new Thickness(1));
                var content = user.OnMain(() => bars.GetChildAt(0));
                Assert.True(content.HorizontalScrollBarEnabled);
                Assert.False(content.VerticalScrollBarEnabled);
                Assert.False(content.ScrollbarFadingEnabled);

                // The label's paint flags must be exactly anti-aliasing plus underline, with no
                // other flag set.
                Assert.Equal(PaintFlags.AntiAlias | PaintFlags.UnderlineText, Renderer<UnderlinedLabelRenderer>(user, label).Control.PaintFlags);
            });
        }
    }
}

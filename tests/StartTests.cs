/*
 * UI tests that start the app through a Phone helper and drive it with text commands ("tap",
 * "drag", "type" plus a scene path), then check the resulting objects and components. They cover
 * the first-run guide, a second run that reuses the first run's data path and so skips the guide,
 * and the login screen's agreement panel, form swap and password masking.
 */
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// Path of the guide's ScrollRect, and the prefix for the guide pages' children.
        /// </summary>
        const string Guide = "LeadPanel/Scroll View";

        [Fact]
        public void First_start_shows_the_guide_which_pages_and_skips_to_log_in()
        {
            using var phone = new Phone();
            phone.Shows("LeadPanel");
            var pages = phone.Find(Guide).GetComponent<ScrollRect>();
            Assert.Equal(0, pages.horizontalNormalizedPosition);
            phone.Do("drag " + Guide + " -600 0");
            // The horizontal position starts at 0, so 0.5 is the middle of the pages.
            phone.Until(() => pages.horizontalNormalizedPosition == 0.5f, 2, "the second page");
            phone.Do("tap " + Guide + "/Viewport/Content/three/Btn_skip");
            phone.Shows("PhoneLoginPanel");
        }

        [Fact]
        public void A_second_start_opens_the_log_in_screen()
        {
            string data;
            // The first Phone is disposed before the second starts, and only its DataPath carries
            // over.
            using (var first = new Phone()) { first.Shows("LeadPanel"); data = first.DataPath; }
            using var second = new Phone(data);
            second.Shows("PhoneLoginPanel");
            // The guide must be absent, not just hidden.
            Assert.False(second.Find("LeadPanel") != null);
        }

        [Fact]
        public void The_log_in_screen_slides_the_agreement_swaps_forms_and_masks_the_password()
        {
            using var phone = new Phone();
            phone.Do("tap " + Guide + "/Viewport/Content/three/Btn_skip");
            const string bg = "PhoneLoginPanel/Img_Bg/";
            phone.Do("tap " + bg + "UserAgreement");
            phone.Until(() => phone.Find(bg + "UserAgreementPanel").transform.localPosition.x == 0, 2, "agreement in");
            phone.Do("tap " + bg + "UserAgreementPanel/Title/Bg/Return");
            // The panel must slide back to x 1125, its position out of view.
            phone.Until(() => phone.Find(bg + "UserAgreementPanel").transform.localPosition.x == 1125, 2, "agreement out");

            var getCode = phone.Find(bg + "Phone/Btn_GetPhoneCode").GetComponent<Button>();
            // Ten digits leave the code button disabled; the eleven-digit number below enables it.
            phone.Do("type " + bg + "Phone/InputField_PhoneNumber 1380000000");
            Assert.False(getCode.interactable);
            phone.Do("type " + bg + "Phone/InputField_PhoneNumber 13800000001");
            Assert.True(getCode.interactable);

            phone.Do("tap " + bg + "Phone/Btn_ChangePasswordLogin");
            Assert.True(phone.Find(bg + "Password").activeSelf);
            Assert.False(phone.Find(bg + "Phone").activeSelf);
            var password = phone.Find(bg + "Password/InputField_Password").GetComponent<InputField>();
            phone.Do("tap " + bg + "Password/Toggle_ShowPassword");
            Assert.Equal(InputField.ContentType.Standard, password.contentType);
            // Tapping again proves the toggle switches both ways.
            phone.Do("tap " + bg + "Password/Toggle_ShowPassword");
            Assert.Equal(InputField.ContentType.Password, password.contentType);
            phone.Do("type " + bg + "Password/InputField_Password abc123");
            Assert.Equal("abc123", password.text);
            phone.Do("tap " + bg + "Password/Btn_ChangePhoneLogin");
            Assert.True(phone.Find(bg + "Phone").activeSelf);
        }
    }
}

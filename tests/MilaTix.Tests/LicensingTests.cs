/*
 * Checks that code behind a licence check does not run when the licence is refused, and that the
 * user is shown the refusal. StartCloser records the text of every form that opens during a test.
 * It reads Mono's private msgbox_text field where the form has one and the form's Text otherwise.
 * The tests look for the licence sentence among those records. The last test shows that a tool's
 * own exception goes to the error dialog and not to the licence message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MilaTix.Licensing;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// The licence server stand-in refuses every feature: the protected starts never run and the user is
    /// told so.
    /// </summary>
    public class LicensingTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this list starts empty every time.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        /// <summary>Mono draws a message box's text itself (no label holds it): the text is read from the box.</summary>
        private DialogCloser StartCloser() => DialogCloser.Start(f =>
        {
            // When the form has no msgbox_text field, ?. yields null and ?? falls back to the
            // window's Text.
            lock (_messages) _messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
            return false;
        });

        /// <summary>
        /// Passes only if some recorded text contains the licence refusal sentence.
        /// </summary>
        private void AssertNoLicenceMessage() =>
            Assert.Contains(_messages, s => s.Contains("You don't have a license for this feature"));

        [Fact]
        public void StartIfValid_RefusedLicence_SkipsTheStart()
        {
            var started = false;
            using (var d = StartCloser())
            {
                // The start action sets started only if the check it is paired with passes.
                LicencingValidation.StartIfValid(() => started = true, Licenses.CheckForCncExporterLicense);
                Assert.False(started);
                AssertNoLicenceMessage();
            }
        }

        [Fact]
        public void LaunchProtectedTool_StopsAtTheToolsOwnCheck()
        {
            var passedCheck = false;
            using (var d = StartCloser())
            {
                Licenses.LaunchProtectedTool(() =>
                {
                    // On refusal the check stops the tool here, so passedCheck is never set.
                    Licenses.CheckForCncExporterLicense();
                    passedCheck = true;
                });
                Assert.False(passedCheck);
                AssertNoLicenceMessage();
            }
        }

        [Fact]
        public void LaunchProtectedToolFunction_RefusedLicenceGivesFalse()
        {
            using (var d = StartCloser())
            {
                // A refusal inside the function makes the launcher return false rather than the
                // function's true.
                Assert.False(Licenses.LaunchProtectedToolFunction(() => { Licenses.CheckForCncExporterLicense(); return true; }));
                AssertNoLicenceMessage();
            }
        }

        [Fact]
        public void LaunchProtectedTool_OtherErrorsGoToTheErrorDialog_NotTheLicenceMessage()
        {
            var error = new InvalidOperationException("tool failed");
            using (var d = StartCloser())
            {
                Licenses.LaunchProtectedTool(() => throw error);
                // ExceptionHandler.Shown collects the exceptions the error dialog displayed.
                Assert.Contains(error, Ac.Gui.Forms.ExceptionHandler.Shown);
                // None of the recorded texts mentions a licence.
                Assert.DoesNotContain(_messages, s => s.Contains("license"));
            }
        }
    }
}

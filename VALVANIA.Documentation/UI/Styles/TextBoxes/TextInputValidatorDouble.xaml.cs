/*
 * Restricts text boxes that use this resource dictionary's style to decimal numbers by checking
 * typed keys, typed text and pasted text. Each private static method is one step of a larger
 * routine: it shares that routine's locals through ref parameters, writes the number of the next
 * step into d, and ends the sequence by setting e (0 in most steps, 4 in the text-input steps).
 * The style-connection step attaches PreviewTextInput, Pasting and PreviewKeyDown handlers to the
 * Style. Typed text is checked with IsCharAllowed, and pasted text with IsTextAllowed, which
 * passes the pasted string to IsCharAllowed one character at a time. The checks in the steps that
 * take u, v, w and y test whether the inserted text is a separator, whether the current text
 * already holds one and whether the inserted text ends in a digit. They also compare the projected
 * digit counts before and after the separator with _integerPartNumber and _doublePartNumber.
 */
#nullable enable
namespace VALVANIA.Documentation.UI.Styles.TextBoxes
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    public partial class TextInputValidatorDouble : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Limit on the digits before the separator. It is compared with the length that part would
        /// have after the inserted text is added and the selected characters are removed.
        /// </summary>
        private readonly int _integerPartNumber;
        /// <summary>
        /// Limit on the digits after the separator, compared the same way as the integer limit but
        /// against the fraction part only.
        /// </summary>
        private readonly int _doublePartNumber;
        /// <summary>
        /// Raised by the load step and by the Connect step, and read by the InitializeComponent
        /// guard so that an instance already loaded can skip loading.
        /// </summary>
        private bool _contentLoaded;
        private static nint[] RemoveAccessOffendingNumber;

        /// <summary>
        /// Paste step that only routes control to step 9, the same step the cancelling paste step
        /// moves to.
        /// </summary>
        private static void GetApplicationManifestBytesPrepareApplicationState(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            d = 9;
        }

        /// <summary>
        /// Verdict step: stores true (accept) in the result flag i and moves to step 34, which
        /// every verdict step of this check shares.
        /// </summary>
        private static bool CookiePathgetDeploymentData(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = true;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Tests whether the inserted text is exactly a comma. A comma goes to step 14 and anything
        /// else goes to 18, so a longer string such as ",5" does not count as a comma here.
        /// </summary>
        private static bool setXmlTypeNameZoom(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = u == ",";
            g = z;
            int ad;
            if (g)
            {
                ad = 0;
            }
            else
            {
                ad = 1;
            }

            int aa = (ad * 4) + 14;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Looks only at the last character of the inserted text u. For "1a" that character is 'a',
        /// not a digit, so j is true and d becomes 19. For "a1" it is a digit and d becomes 20.
        /// </summary>
        private static bool XmlAttributeSetTarget(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = !char.IsDigit(u, u.Length - 1);
            j = z;
            int ac;
            if (j)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 1) + 19;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Only text payloads go on to validation. A paste that offers a string goes to step 5, and
        /// a paste in any other format goes to step 8.
        /// </summary>
        private static void getIsLiteralInstalledUICulture(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            bool o = m.DataObject.GetDataPresent(typeof(string));
            i = o;
            int q;
            if (i)
            {
                q = 0;
            }
            else
            {
                q = 1;
            }

            int p = (q * 3) + 5;
            d = p;
        }

        /// <summary>
        /// Cancels the paste so nothing reaches the text box, then ends the paste routine.
        /// </summary>
        private static void getRawDefaultValuegetHandled(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            m.CancelCommand();
            e = 0;
        }

        /// <summary>
        /// h is true when the current text v has no comma. That case goes to step 17, and text that
        /// already holds a comma goes to 18.
        /// </summary>
        private static bool AssemblyAlgorithmIdAttributeFlatten(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = !v.Contains(",");
            h = z;
            int ad;
            if (h)
            {
                ad = 0;
            }
            else
            {
                ad = 1;
            }

            int aa = (ad * 1) + 17;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Reads the pasted string and checks all of it against the current text, caret and
        /// selection through IsTextAllowed. An accepted paste goes to step 6 and a rejected one to
        /// step 7.
        /// </summary>
        private static void GetManifestResourceStreamIsolatedStorageSecurityOptions(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            string o = (string)m.DataObject.GetData(typeof(string));
            j = o;
            bool p = n.IsTextAllowed(g.Text, j, g.SelectionStart, g.SelectionLength);
            k = p;
            int r;
            if (k)
            {
                r = 0;
            }
            else
            {
                r = 1;
            }

            int q = (r * 1) + 6;
            d = q;
        }

        /// <summary>
        /// Verdict step: stores false (reject) in i and moves to the shared step 34.
        /// </summary>
        private static bool ToUpperContextLevelActivator(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = false;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Load guard: an instance already marked as loaded goes to step 48, and one not yet loaded
        /// goes to step 49.
        /// </summary>
        private static void IIDIEnumSTORECATEGORYPreserveEventListnerObjectIdentity(ref int d, ref int e, ref int f, ref bool g, ref Uri h, TextInputValidatorDouble i)
        {
            bool j = i._contentLoaded;
            g = j;
            int l;
            if (g)
            {
                l = 0;
            }
            else
            {
                l = 1;
            }

            int k = (l * 1) + 48;
            d = k;
        }

        /// <summary>
        /// Ends the key routine and leaves the event's Handled flag as it was.
        /// </summary>
        private static void InvalidCultureIdRoot(ref int d, ref int e, ref int f, ref bool g, KeyEventArgs h)
        {
            e = 0;
        }

        /// <summary>
        /// Ends the paste routine without changing the event.
        /// </summary>
        private static void CipherModegetInvariantCulture(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            e = 0;
        }

        /// <summary>
        /// After a later character is accepted, inserts it into the working text p at q and moves
        /// both q and the index k forward by one. It then loops: the expression gives 42 - 4 = 38
        /// while k is still inside the pasted string n, and 42 once k has passed its end.
        /// </summary>
        private static bool DelegateBindingFlagsSubject(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            string s = p.Insert(q, h);
            p = s;
            int t = q + 1;
            q = t;
            int u = k + 1;
            k = u;
            bool v = k < n.Length;
            m = v;
            int w = ((m ? 1 : 0) * -4) + 42;
            d = w;

            return default(bool);
        }

        /// <summary>
        /// Loop test for the pasted string. With n = "123" and k = 1, 1 &lt; 3 holds and d is 38.
        /// At k = 3 the test fails and d is 42.
        /// </summary>
        private static bool getLowestBreakIterationgetCategoryMembershipData(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            bool s = k < n.Length;
            m = s;
            int t = ((m ? 1 : 0) * -4) + 42;
            d = t;

            return default(bool);
        }

        /// <summary>
        /// Records a rejected pasted character as a false result for the whole paste, then moves to
        /// step 43.
        /// </summary>
        private static bool IMuiResourceTypeIdStringEntryPermissionState(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            bool s = false;
            j = s;
            d = 43;

            return default(bool);
        }

        /// <summary>
        /// The flag is raised before Application.LoadComponent, so the guard treats this instance
        /// as loaded from this point on. LoadComponent then fills the dictionary from the compiled
        /// XAML at the relative component URI.
        /// </summary>
        private static void VarpushBuiltInPermissionIndex(ref int d, ref int e, ref int f, ref bool g, ref Uri h, TextInputValidatorDouble i)
        {
            i._contentLoaded = true;
            Uri j = new Uri("/VALVANIA.Documentation.UI.Styles;V0.1.0.5;component/textboxes/doubletextboxstyle.xaml", UriKind.Relative);
            h = j;
            Application.LoadComponent(i, h);
            e = 0;
        }

        /// <summary>
        /// Checks character k of the pasted string against the working text p at position q with a
        /// selection length of 0, because the selection was already removed when the first
        /// character went in. An accepted character goes to step 39 and a rejected one to step 40.
        /// </summary>
        private static bool FindIndexsetVolumeLabel(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            char s = n[k];
            g = s;
            string t = g.ToString();
            h = t;
            bool u = o.IsCharAllowed(p, h, q, 0);
            l = u;
            int x;
            if (l)
            {
                x = 0;
            }
            else
            {
                x = 1;
            }

            int v = (x * 1) + 39;
            d = v;

            return default(bool);
        }

        /// <summary>
        /// After the split on '.', two parts means exactly one separator. "12.5" gives ["12","5"]
        /// and step 25, while "1.2.3" gives three parts and step 33.
        /// </summary>
        private static bool getIsNestedFamANDAssemDynamicPartitionEnumeratorForIndexRangeAbstract(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = l.Length == 2;
            o = z;
            int ac;
            if (o)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 8) + 25;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Verdict step that accepts: i becomes true and control goes to step 34.
        /// </summary>
        private static bool EnableCodeDownloadSparselyPopulatedArrayFragment(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = true;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Applies the accepted first character: it removes the r selected characters at q, inserts
        /// the character, moves q past it, and sets k to 1 so the loop starts at the second
        /// character. Example: p = "1299", q = 1, r = 2 and h = "5" give "19", then "159", with q =
        /// 2.
        /// </summary>
        private static bool RectangularIDictionaryEnumerator(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            string s = p.Remove(q, r);
            p = s;
            s = p.Insert(q, h);
            p = s;
            int t = q + 1;
            q = t;
            int u = 1;
            k = u;
            d = 41;
            return default(bool);
        }

        private static bool getDateStartHexNumber(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            // The first pasted character is checked with the real selection length r, because only
            // this character replaces the selected text. An empty string n is accepted as it is.
            if (n.Length == 0)
            {
                j = true;
                d = 43;
                return default(bool);
            }
            char s = n[0];
            g = s;
            string t = g.ToString();
            h = t;
            bool u = o.IsCharAllowed(p, h, q, r);
            i = u;
            int x;
            if (i)
            {
                x = 0;
            }
            else
            {
                x = 1;
            }

            // x is 0 for an accepted first character, giving step 36, and 1 for a rejected one,
            // giving step 37.
            int v = (x * 1) + 36;
            d = v;

            return default(bool);
        }

        /// <summary>
        /// Turns commas into dots so that both separators split the same way: "12,5" becomes "12.5"
        /// and splits into ["12","5"]. Text with no separator gives a single part and step 21. Any
        /// other split goes to step 24.
        /// </summary>
        private static bool OptionalAttributeConstructorCallMessage(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            string z = v.Replace(',', '.');
            k = z;
            string[] aa = k.Split('.');
            l = aa;
            bool ab = l.Length == 1;
            m = ab;
            int ae;
            if (m)
            {
                ae = 0;
            }
            else
            {
                ae = 1;
            }

            int ac = (ae * 3) + 21;
            d = ac;

            return default(bool);
        }

        /// <summary>
        /// Marks the whole paste as accepted in j and moves to the final step 43.
        /// </summary>
        private static bool CommonAdminToolssetFaultString(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            bool s = true;
            j = s;
            d = 43;

            return default(bool);
        }

        /// <summary>
        /// Verdict step that rejects: i becomes false and control goes to step 34.
        /// </summary>
        private static bool GetExceptionForHRgetIsReadOnly(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = false;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Style-connection dispatch on the connection id j: id 1 gives (1 * 1) + 53 = 54, and any
        /// other id gives 53.
        /// </summary>
        private static void arrayIndexSTORECATEGORYSUBCATEGORY(ref int d, ref int e, ref int f, ref int g, ref int h, ref EventSetter i, int j, TextInputValidatorDouble k, object l)
        {
            int m = j;
            g = m;
            int n = g;
            h = n;
            int o = ((h == 1 ? 1 : 0) * 1) + 53;
            d = o;
        }

        /// <summary>
        /// Load-guard branch that only passes control to step 50.
        /// </summary>
        private static void QualifiedAceSEPTime(ref int d, ref int e, ref int f, ref bool g, ref Uri h, TextInputValidatorDouble i)
        {
            d = 50;
        }

        private static bool CriticalFailIgnore(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = true;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Forces g to true, so control reaches step 14, the same step that an inserted comma
        /// reaches.
        /// </summary>
        private static bool getInputEncodingFileAssociationDescription(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = true;
            g = z;
            int ac;
            if (g)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 4) + 14;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Text-input routine: the sender is cast to TextBox. A TextBox goes to step 1, and any
        /// other sender gives a null cast and goes to step 2.
        /// </summary>
        private static void IProgIdRedirectionEntryResourceManagerNeutralResourcesNotFound(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, object i, TextCompositionEventArgs j, TextInputValidatorDouble k)
        {
            TextBox l = i as TextBox;
            g = l;
            bool m = g != null;
            h = m;
            int o;
            if (h)
            {
                o = 0;
            }
            else
            {
                o = 1;
            }

            int n = (o * 1) + 1;
            d = n;
        }

        /// <summary>
        /// Splits the normalised text into the integer part p and the fraction q, then asks whether
        /// the caret y lies at or before the dot in k. For "12.5", caret positions 0 to 2 give step
        /// 26 and position 3 gives step 29.
        /// </summary>
        private static bool CreateDomainReflectionPermissionFlag(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            string z = l[0];
            p = z;
            string aa = l[1];
            q = aa;
            bool ab = y <= k.IndexOf('.');
            r = ab;
            int ae;
            if (r)
            {
                ae = 0;
            }
            else
            {
                ae = 1;
            }

            int ac = (ae * 3) + 26;
            d = ac;

            return default(bool);
        }

        /// <summary>
        /// Current text with a dot goes to step 16, and text without one goes to step 15.
        /// </summary>
        private static bool IEnumSTOREASSEMBLYFILEBinaryAssemblyInfo(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            int z = ((v.Contains(".") ? 1 : 0) * 1) + 15;
            d = z;

            return default(bool);
        }

        /// <summary>
        /// Projected fraction length is the current fraction length, minus the selected characters,
        /// plus the inserted ones. With q = "25", w = 0, u = "7" and a limit of 2, 2 - 0 + 1 = 3
        /// exceeds the limit, so d is 31. A result within the limit gives 30.
        /// </summary>
        private static bool setArgsSin(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = q.Length - w + u.Length <= x._doublePartNumber;
            t = z;
            int ac;
            if (t)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 1) + 30;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Style-connection branch for ids other than 1: it adds no setters and moves to the final
        /// step 55.
        /// </summary>
        private static void AppendIServiceProvider(ref int d, ref int e, ref int f, ref int g, ref int h, ref EventSetter i, int j, TextInputValidatorDouble k, object l)
        {
            d = 55;
        }

        /// <summary>
        /// Ends the text-input routine with e = 4 and leaves Handled untouched.
        /// </summary>
        private static void SXXParallelLoopEnd(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, object i, TextCompositionEventArgs j, TextInputValidatorDouble k)
        {
            e = 4;
        }

        private static void SourcePathExecuteKey(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, object i, TextCompositionEventArgs j, TextInputValidatorDouble k)
        {
            // In WPF, setting Handled to true stops the text box from inserting the typed text.
            // Here Handled takes the inverse of IsCharAllowed for the current text, the typed text
            // and the selection, so only rejected text is blocked.
            j.Handled = !k.IsCharAllowed(g.Text, j.Text, g.SelectionStart, g.SelectionLength);
            e = 4;
        }

        /// <summary>
        /// Ends the paste routine without changing the event.
        /// </summary>
        private static void getTextPrimitive(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            e = 0;
        }

        /// <summary>
        /// Forces h to false, so control always reaches step 18, the same step a current text
        /// holding a comma reaches.
        /// </summary>
        private static bool OngetShouldExitCurrentIteration(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = false;
            h = z;
            int ac;
            if (h)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 1) + 17;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Cancels the paste before moving to step 9.
        /// </summary>
        private static void TimeSpanStandardStylesCheckSecuritySettings(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            m.CancelCommand();
            d = 9;
        }

        /// <summary>
        /// Passes control to step 32 without changing any flag.
        /// </summary>
        private static bool TypesIsolatedStorageSecurityState(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            d = 32;

            return default(bool);
        }

        /// <summary>
        /// Reached once every pasted character has passed: marks the paste as accepted and moves to
        /// step 43.
        /// </summary>
        private static bool getSystemPageSizeTimer(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            bool s = true;
            j = s;
            d = 43;

            return default(bool);
        }

        /// <summary>
        /// With no separator the whole text v counts as the integer part. For "123" with w = 0 and
        /// u = "4" the projected length is 3 - 0 + 1 = 4, which fits only when _integerPartNumber
        /// is at least 4. A length that fits goes to step 22, and one that does not goes to step
        /// 23.
        /// </summary>
        private static bool ReleasePointerMicrosoftTelemetry(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = v.Length - w + u.Length <= x._integerPartNumber;
            n = z;
            int ac;
            if (n)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 1) + 22;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Same limit test as the one for text without a separator, but it measures only the
        /// integer part p. This step is used when the caret lies before the separator. A length
        /// that fits goes to step 27, and one that does not goes to step 28.
        /// </summary>
        private static bool ExpirationTimeRankException(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = p.Length - w + u.Length <= x._integerPartNumber;
            s = z;
            int ac;
            if (s)
            {
                ac = 0;
            }
            else
            {
                ac = 1;
            }

            int aa = (ac * 1) + 27;
            d = aa;

            return default(bool);
        }

        /// <summary>
        /// Paste routine: the sender is cast to TextBox. A TextBox goes to step 4, and anything
        /// else goes to step 10.
        /// </summary>
        private static void EventLevelFullTrustListAssembliesInGac(ref int d, ref int e, ref int f, ref TextBox g, ref bool h, ref bool i, ref string j, ref bool k, object l, DataObjectPastingEventArgs m, TextInputValidatorDouble n)
        {
            TextBox o = l as TextBox;
            g = o;
            bool p = g != null;
            h = p;
            int r;
            if (h)
            {
                r = 0;
            }
            else
            {
                r = 1;
            }

            int q = (r * 6) + 4;
            d = q;
        }

        /// <summary>
        /// An inserted dot goes to step 13, and any other text goes to step 12.
        /// </summary>
        private static bool CMSASSEMBLYDEPLOYMENTFLAGTRUSTURLPARAMETERSIsTransparentProxy(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            int z = ((u == "." ? 1 : 0) * 1) + 12;
            d = z;

            return default(bool);
        }

        /// <summary>
        /// Key routine: Space goes to step 45 and every other key to step 46. A space is caught at
        /// key-down level because a WPF TextBox does not report it through PreviewTextInput, so the
        /// text check would never see it.
        /// </summary>
        private static void PrimarySidSub(ref int d, ref int e, ref int f, ref bool g, KeyEventArgs h)
        {
            bool i = h.Key == Key.Space;
            g = i;
            int k;
            if (g)
            {
                k = 0;
            }
            else
            {
                k = 1;
            }

            int j = (k * 1) + 45;
            d = j;
        }

        private static bool MngdHiddenLengthArrayMarshalerIRegistrationServices(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = true;
            i = z;
            d = 34;
            return default(bool);
        }

        private static void getTypesGetSexagenaryYear(ref int d, ref int e, ref int f, ref int g, ref int h, ref EventSetter i, int j, TextInputValidatorDouble k, object l)
        {
            e = 0;
        }

        private static bool PanicgetDestination(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            d = 33;

            return default(bool);
        }

        /// <summary>
        /// Ends the character check and returns the verdict that an earlier step left in i as this
        /// check's answer.
        /// </summary>
        private static bool AddrOfPinnedObjectTrackingServices(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = i;
            e = 0;

            return z;
        }

        /// <summary>
        /// Marks the Space key as handled, so the text box never inserts a space.
        /// </summary>
        private static void ExportCspBlobIsCancellationRequested(ref int d, ref int e, ref int f, ref bool g, KeyEventArgs h)
        {
            h.Handled = true;
            e = 0;
        }

        private static void InitOnlyPhi(ref int d, ref int e, ref int f, ref bool g, ref Uri h, TextInputValidatorDouble i)
        {
            e = 0;
        }

        private static bool GenericReadReadOnlyDictionaryKeyEnumerator(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = false;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Connect step: marks the dictionary as loaded and ends.
        /// </summary>
        private static void getDeclaredNestedTypesdNotInitialized(ref int d, ref int e, ref int f, TextInputValidatorDouble g)
        {
            g._contentLoaded = true;
            e = 0;
        }

        /// <summary>
        /// Ends the paste check and returns the accept or reject flag j as the result of
        /// IsTextAllowed.
        /// </summary>
        private static bool ResWFileCustomFormatMask(ref int d, ref int e, ref int f, ref char g, ref string h, ref bool i, ref bool j, ref int k, ref bool l, ref bool m, string n, TextInputValidatorDouble o, ref string p, ref int q, int r)
        {
            bool s = j;
            e = 0;

            return s;
        }

        /// <summary>
        /// Adds three EventSetters to the Style passed in l, so every text box that uses the style
        /// gets the filter. PreviewTextInput is routed to TextBoxNumbers, the DataObject Pasting
        /// event to TextBox_Pasting, and PreviewKeyDown to TextBox_PreviewKeyDown. A separate
        /// EventSetter is created for each event.
        /// </summary>
        private static void setPositiveInfinitySymbolRemoveSurrogate(ref int d, ref int e, ref int f, ref int g, ref int h, ref EventSetter i, int j, TextInputValidatorDouble k, object l)
        {
            EventSetter m = new EventSetter();
            i = m;
            i.Event = UIElement.PreviewTextInputEvent;
            i.Handler = new TextCompositionEventHandler(k.TextBoxNumbers);
            ((Style)l).Setters.Add(i);
            m = new EventSetter();
            i = m;
            i.Event = DataObject.PastingEvent;
            i.Handler = new DataObjectPastingEventHandler(k.TextBox_Pasting);
            ((Style)l).Setters.Add(i);
            m = new EventSetter();
            i = m;
            i.Event = Keyboard.PreviewKeyDownEvent;
            i.Handler = new KeyEventHandler(k.TextBox_PreviewKeyDown);
            ((Style)l).Setters.Add(i);
            d = 55;
        }

        /// <summary>
        /// Verdict step that rejects: i becomes false and control goes to step 34.
        /// </summary>
        private static bool FileInfoResultHandlerShortInlineI(ref int d, ref int e, ref int f, ref bool g, ref bool h, ref bool i, ref bool j, ref string k, ref string[] l, ref bool m, ref bool n, ref bool o, ref string p, ref string q, ref bool r, ref bool s, ref bool t, string u, string v, int w, TextInputValidatorDouble x, int y)
        {
            bool z = false;
            i = z;
            d = 34;
            return default(bool);
        }

        /// <summary>
        /// Runs getResourceTypeIdStringaddDesignerNamespaceResolve once, before the first use of
        /// the type.
        /// </summary>
        static TextInputValidatorDouble()
        {
            getResourceTypeIdStringaddDesignerNamespaceResolve();
        }
    }
}

/*
 * Builds the help page shown in the instruction window: a view model whose title and HTML body are
 * assembled from translated strings. The HtmlContent getter builds one self-contained HTML
 * document on its first read and hands the same HtmlWebViewSource back on every later read, so a
 * WebView bound to it needs no file or network access. The page pairs each toolbar button's inline
 * PNG icon with its translated label and a translated paragraph, grouped under translated section
 * headings. Translation is the only outside source of text, and its current language is read when
 * the page is first built.
 */
using BrilaTor.Translation;
using PriteDor.ViewModels;
using Xamarin.Forms;

namespace PriteDor.Views.Common.Information
{
    /// <summary>
    /// ViewModel of the instruction window
    /// </summary>
    public class InstructionViewModel : BaseViewModel
    {
        /// <summary>
        /// Cached page source; null until HtmlContent is first read, then kept for the life of this
        /// view model, so the HTML is built at most once per instance.
        /// </summary>
        private HtmlWebViewSource htmlContent;

        /// <summary>
        /// Only sets the window title; the HTML is deferred to the first read of HtmlContent, so
        /// constructing the view model costs a single translation lookup.
        /// </summary>
        public InstructionViewModel()
        {
            // Title is inherited from BaseViewModel; this lookup passes false as the second
            // argument, while every lookup inside the page below passes true.
            Title = Translation.GetTranslation("title.informationInstruction", false);
        }


        #region Job functions

        /// <summary>
        /// Read-only, with no setter and no change notification: the page is built lazily and the
        /// same object is returned afterwards, so a language switch after the first read is not
        /// reflected by this instance and a new InstructionViewModel is needed to see it.
        /// </summary>
        public HtmlWebViewSource HtmlContent
        {
            // Page order is the intro paragraph, the menu and back entries, then under a first
            // translated heading the mode, settings, notification and information buttons, then
            // under a second heading the buttons shared by several windows, from information
            // through reset. The mode and power entries put two icons and a " / " separator in one
            // row, and the information icon and label appear in both groups, each with its own
            // description key.
            get
            {
                // The null check makes the build happen once; the first caller pays for 42
                // translation lookups and the whole string concatenation, and later callers skip
                // straight to the return.
                if (htmlContent == null)
                {
                    DependencyService.Get<BrilaTor.Interfaces.IPlatformSpecificCode>();

                    // The document is one concatenated string: a head declaring UTF-8 so
                    // translated non-ASCII text renders correctly, a stylesheet giving light
                    // #f0f0f0 Segoe UI text on the #2A2A2A body, then entries shaped as a div
                    // holding an icon img and an h3 label, followed by a p description. The html
                    // lang attribute is the lowercased two-letter ISO name of
                    // Translation.Language, so a name of "DE" becomes "de". h3 is displayed inline
                    // so each label sits on the same line as its icon, and the img top margin
                    // spaces the rows apart.
                    htmlContent = new HtmlWebViewSource()
                    {
                        Html = "<!DOCTYPE html>\n" +
                          "<html lang=\"" + Translation.Language.TwoLetterISOLanguageName.ToLower() + "\"><head>" +
                          "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>" +
                          "<style>" +
                          "h1, h2, h3, h4, h5, p, td { color: #f0f0f0; font-family: 'Segoe UI';}" +
                          "h3 { display: inline; margin-top: 15px; } img {margin-top:10px;} " +

                          "</style>" +
                          "<body bgcolor=\"#2A2A2A\" color=\"f0f0f0\">" +

                          $"<p>{Translation.GetTranslation("instruction.init", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAGklEQVQ4y2NgGAVEg/9EAMo0jHp61NOjAAgAUWrXKeQhPE4AAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.menu", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.menu", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAO0lEQVQ4y2NgGAUUgf8N/xtIU/7//+//WqQpDyFNeShpysNIUf6HaOVwDeGkhs8g1qJFmpa60QxCHgAAH11JooM1PIUAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.back", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.back", true)}</p>" +

                          $"<h1>{Translation.GetTranslation("instruction.headButtonsMainWindow", true)}</h1>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAj0lEQVR4AcXPPU6FQBiGUXB5JGQUdmXiopTNzI8xFJpbHqkonNyBGIzvU32EU0x3wcwWt603T7qfVR+8gHULno/AjHeDfmv0gdAGC4b9esRrG9ys+v168OmrAs0il4FJcW9ZqEHRWqoBdHfCf4NJkYXzoIB0HmQQz4MgicbrH/3HIGst1iBIjd/HGhz3O/ANxFCpjJsKZlQAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.modeExpert", true)} / </h3>" +
                          "<img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAl0lEQVQ4y83QyQkCQRQE0D/G4JKTMLhlJRiKIGagpuLBDZmDMsfnTRC1bVDUuhXUa7o74v0YWanVlgY58wmoVGD8+nQOugqF0hG9NFihe219LNKgVimureHknAasb/qGTwFDe8+ye/D0xBy2jy6TzK/BVFPLLB80IyK080ErIkInH8y0dcz/6ZeywC6539yDnu3zuTK+lgtvS/XYdf8S9wAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.modeBasic", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.mode", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAABDUlEQVR4AcXSPUoDURRH8TtJOj9aEXEVouAqRBAtDIq4AwsDgo0IIskUQkAsBDGFrkALRdBCG+swpJIQFFdgJKNH8PK43EiYgRT+/t1jTvGGJ/+BHYJtpH/C310SNPIFzwRPg4MCj9ywxDQNvghSzphimVseiHywifrG+JM1LGCcd7K8MmrBIV6TKjUSvH0LynQxRxQQhCJ1zAcrFgiztFFN9HNNEtQLM/2/dRdVRbDFqAoyKKjlC+bpoBKKhNMSLVSbOSxgnU9MHU1KHGO6rFpwgJcQE9PC27NgjDeydBixQNjIfBplf+mIe65YYJJTUoIeJ0ywyDV3REM9b78LgvN8QYX0dz228gR+wwc/ymXie5Q1fWkAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.settings", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.settings", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAlklEQVR4Ad3Lt0HEQBBA0V3VABn0Agm2AhWgKrAFQANSEdAHFKBI6WYQ4+7dhecG73825qWfSbZvX3492Af7r32vtKBVvea9NgAY1C+9N0bodTo9RpoUZ909DuU0SXaIe2sxOMfFzOYSZzG4xsbMZhNXMbjFysxmFTcxQLD7r8BpBJxG73GLxAulT00B5fVgW1Fspx9pDHzU4aDlBHhVAAAAAElFTkSuQmCC\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.notification", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.notification", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAABB0lEQVR4Ab3SQWriYBTA8S9dJCdpaQ8xlLnCgMXS0s0sIuphZiDgHRQ9igQPoAT1Ckbd/LoavhBiNsK8/+pb/MIjvPC/R+bLSuXqqrL0KROaBc2Gjtpz8NYNHszAWu5RKvVkpASFB21ghpPfgmaJXI2iDYY4+SF09KrGoAkyRzS/DvE1wl4awRfWwk2QKPERwQq50NMYiwgqPPaCZ+wiuCLtWSnIcLkDVHjqBS/YRrDEqBdMMY/gE6Wk57du8B5B5oD8JpigkkYQvKH2KnT00xm/2sdXoJZLWsc3ccbfrvMuQGnsWSbzYmoD/jTPu9nAXnuqf8t0gSD1YWHn4mJr7l0qaIP+7gTfHDuHoH83U2kAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.information", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.info1", true)}</p>" +

                          $"<h1>{Translation.GetTranslation("instruction.headRecurringButtons", true)}</h1>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAABB0lEQVR4Ab3SQWriYBTA8S9dJCdpaQ8xlLnCgMXS0s0sIuphZiDgHRQ9igQPoAT1Ckbd/LoavhBiNsK8/+pb/MIjvPC/R+bLSuXqqrL0KROaBc2Gjtpz8NYNHszAWu5RKvVkpASFB21ghpPfgmaJXI2iDYY4+SF09KrGoAkyRzS/DvE1wl4awRfWwk2QKPERwQq50NMYiwgqPPaCZ+wiuCLtWSnIcLkDVHjqBS/YRrDEqBdMMY/gE6Wk57du8B5B5oD8JpigkkYQvKH2KnT00xm/2sdXoJZLWsc3ccbfrvMuQGnsWSbzYmoD/jTPu9nAXnuqf8t0gSD1YWHn4mJr7l0qaIP+7gTfHDuHoH83U2kAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.information", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.info2", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAZklEQVQ4y+XOIQ6AMBBE0ZVcDFK4AodCcBCQXAqDoe5jlga3U9eEqf0vW7NgTFwspo6RDMCqgp138RUSiY7DwRnnmVzITR/ngJONQcudKJ9BBj/KzSpzs8r8A7S8ADVvasx1r0HwAAI7Zp2lEHOOAAAAAElFTkSuQmCC\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.edit", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.edit", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAA0ElEQVQ4y63UMWpCQRSF4VdFBckSUqQNIVHi/ixSpLFRQyxci0UWISIpguAadBD8rDTKXM174ikP55+5c+BOUdxKulUBFRFKIlpG5hIlEA1jp+pejn9jpaetVub8MRae8ke7j2dntY8f1+rRr+ccGKEX3vyBz9yeox0Cb5jldkItBOpIub3B3Zn2WMcjtUKgg2luf+E9BPoY5PaLHw9Bqa+SbVBrUWj+xTnElxj+swmgoaMvYRK3dxrfa2t4MX4ErE0NwtljpOI+VwSu+ALOaweegd/nMo7VAwAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.refresh", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.refresh", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAZUlEQVQ4y2NgoDP4jwkOkKrBgTQNB0h1kgNpGg6Q6mkH0jQcIDVYHciLh62kafj5X5U0DV2kJZDn/3lJ0xBPWhI8+Z+RFA3//puRlsjnk5YrPv2XIE1DKWn57uZ/VtI0eDEMIAAAAwvyD9Cf118AAAAASUVORK5CYII=\" />" +
                          "<h3> / </h3>" +
                          "<img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAApklEQVR4Ab3OMQrCQBCF4QGxiBfwAt7DRbDR63gea9uwVtGA1/AYdoLgL2RBHpmFISC+LQYWvsezfwefG6avnC0tDUYNpBpogW4gp2q/Aw0dhcxGJHmg5KJE+z3wRPs98ET6PRCCkBQDo+Qqw84xUPJkFQMl+2CSG2ZTgCcBeAG9kAC8WdMricARYyEkAA+W2JfkGByGW0hmE4E789FPAHbYNGA/BB+yFns2f2FvnwAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.power", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.power", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAH0lEQVQ4y2NgGAUw8B8IRjXgUoQLUEfDaDyQqmF4AwADqmeZrHJtnQAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.add", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.add", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAm0lEQVR4AdXTJ3oCURRA4ZeeFUSlbSgu9EXQ0awDjULBLiiGjh1Hk/R6UFPvN8/RfvXKPfKqS+KRPwo0GLEGYMOUFkVivCqJD2r46fMlgxI6ZRnM0ZnLANDd7iLQuKsgwStpTK4XGRyBV6V4x8l8OchgAKR5J4eT+dKVQRidgJII0+OA14GuGDfxiwFUzIUhDxj8Kj/OcWeibtsJtL3Fa6/RhakAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.saveLoco", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.saveLoco", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAb0lEQVQ4jdXTQQqAIBRFUTdgurGgliEKbqHlWhvIRreZUCh+aGJ3+PDwRyo1aqzstNpqoP28TgCql1ukC95EAPgOev0KnDg0E54sA66sQQZ0WY0MTGW1MuDLGmUgEzBYIlcbHPRKT7B0fkRiVqN2A3AO+Tr9kkjCAAAAAElFTkSuQmCC\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.saveFile", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.saveFile", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAoElEQVQ4jd2SMQ7CMBAE7xGxQ+n08AUqvg28gTiG1vkEEtVQYCkmPouEDra0ZqTzakX+KOw4YmZvjkhKKZwAX1dKweBLhQ23iiCCYQAG7Az3RFUQweZKwnsMjqgKSbmzz/HXXyqCCDbh1wn/mLV4+zXOYWpsGf4gpMbcgmNo6IGApVNrpSW8307DBQiM2jQKPFPULZ21ZugYa8J25bx/OE8qzupsN0YchQAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.swap", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.swap", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAvUlEQVR4AdXNsTlgQQCF0dldAAA6kAtBAQANQAUakAAAQC9aAKgAoIAFEeDIDOBN6sT3/274BRSbcu7JmUlFKfM90W5mYgqHGuVodoTxrOAcjVbcWdSCk6zgCX894sFfPCY8hACEkPIw9SEYywqKbMfApoKQRWEMFIYUMUgGGNGWGkS7ulKDaF9PahCNhs/UG9KhNgaR9c/zCheAU5+thc8MePKdwRAlJW0hSkrqQpSQ3MsJ39PnRsSj2fDqBUG9Ze8jHroQAAAAAElFTkSuQmCC\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.test", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.test", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAPklEQVQ4y2NgIB/8B4KhquE/EkDng8Gr//6kafj//yVJTsLp1FENdNVAxcT36j9BgKrB//9LkjQMx5yIHQAAYxDtWwnX1iEAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.replace", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.replace", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAO0lEQVQ4y2NgGArgPxIY1YChsOE/LtBAmpYG0mxpIOSDBpKUo2lpIDZxNJCkHKqlYZAla3RAHQ1DFgAARRroHyLNTwwAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.install", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.update", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAcUlEQVR4AdWRtwHDMAwEMYG5gnobc3B2hyFUOWCJc64YxG8cjqHCP5L9AUzMvJmZeqEddIGOlOP7ggMBQHAYEexY4QSBkzgsCy6szXD88cdIScHG7B0+JnBFELhW0oEkNC2OVV/ciRqntiBXJCey/TZXy+Ju7cO9cEAAAAAASUVORK5CYII=\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.clear", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.clear", true)}</p>" +

                          "<div><img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAQAAABKfvVzAAAAu0lEQVQ4y83STWoCQRTE8d7pHEYNqPfLDRQ/mDlN8BSKe3OH7k3/spgkBLsD05BFavUo6g/96nUIfyOvjXEa4w3AGJ8MfMWR3PVW04FR2WA+DZlZ24m4TEI+54UH+oZaLSV5wi4/5j3OLXfZ4NYCdIilnTBrAe5YV4EtrqXdY1cFDjiW9koWLQr/RZJLP4RgwMPyKf6OU72NuQuivY1OZ+sg4a1exogM8tPnO/0a/97l7CaKro7Vt/83fQAGYd4MyXoPCAAAAABJRU5ErkJggg==\" />" +
                          $"<h3>{Translation.GetTranslation("toolbar.reset", true)}</h3></div>" +
                          $"<p>{Translation.GetTranslation("instruction.reset", true)}</p>" +

                          "</body></html>"
                    };
                }
                // Returns the cached instance, so repeated bindings share one HtmlWebViewSource
                // rather than each receiving a freshly built page.
                return htmlContent;
            }
        }

        #endregion
    }
}

/*
 * Checks that the data-loss notice text and all eight spinner bitmaps load from the program's
 * resources, the notice by its opening words.
 */
using Xunit;

namespace PDC.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void TextAndSpinnerImagesLoad()
        {
            Assert.StartsWith("NOTE: All test data will be lost", Properties.Resources.DataWillBeLost);
            // Each bitmap must be non-null.
            foreach (System.Drawing.Bitmap spinner in new[] { Properties.Resources.spinner1, Properties.Resources.spinner2,
                Properties.Resources.spinner3, Properties.Resources.spinner4, Properties.Resources.spinner5,
                Properties.Resources.spinner6, Properties.Resources.spinner7, Properties.Resources.spinner8 })
                Assert.NotNull(spinner);
        }
    }
}

/*
 * Checks that the selector view model loads its title and list translated per language, with the
 * same item count in each, and keeps the list sorted by short name.
 */
using System.Linq;
using PRIDALOR.CTRLS;
using Xunit;

namespace PRIDALOR.Tests
{
  public class ViewModelTests
  {
    [Fact]
    public void MengeneinheitListComesTranslatedFromTheShippedXmlSortedByShortName()
    {
      var vm = new CRBMengeneinheitSelectorVm();
      Assert.Equal("Mengeneinheit: ", vm.STitel);
      Assert.Equal(18, vm.MehList.Count);
      Assert.Equal("Quadratmeter", vm.MehList.Single(m => m.SMehShort == "m2").SMeh);
      var shorts = vm.MehList.Select(m => m.SMehShort).ToList();
      // The list must equal a current-culture sorted copy of itself, so any reordering fails.
      Assert.Equal(shorts.OrderBy(s => s, System.StringComparer.CurrentCulture).ToList(), shorts);
      Assert.Equal("Unité de mesure: ", new CRBMengeneinheitSelectorVm(PRIDALOR.LIB.StringTranslator.sLgFRA).STitel);
      Assert.Equal(18, new CRBMengeneinheitSelectorVm(PRIDALOR.LIB.StringTranslator.sLgITA).MehList.Count);
    }
  }
}

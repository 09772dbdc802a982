/*
 * Checks that MainWindowViewModel.Instance returns one object each time and that PropertyChanged
 * fires only when SourcePCname really changes.
 */
using System.Collections.Generic;
using HikkoshiServer.ViewModel;
using Xunit;

namespace HikkoshiServer.Tests
{
    public class MainWindowViewModelTests
    {
        [Fact]
        public void InstanceIsSharedAndRaisesPropertyChangedOnlyOnChange()
        {
            var vm = MainWindowViewModel.Instance;
            Assert.Same(vm, MainWindowViewModel.Instance);

            var raised = new List<string>();
            vm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            vm.SourcePCname = "OLD-PC";
            // Setting the same value again must raise nothing, so raised holds a single name.
            vm.SourcePCname = "OLD-PC";

            Assert.Equal("OLD-PC", MainWindowViewModel.Instance.SourcePCname);
            Assert.Equal(new[] { "SourcePCname" }, raised);
        }
    }
}

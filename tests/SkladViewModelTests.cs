/*
 * Checks SkladViewModel, the warehouse list of goods. It adds goods through NewTovar, raises a
 * count through AddedN and deletes goods, and shows that goods standing in a shop can't be
 * deleted.
 */
using System.Linq;
using Npgsql;
using WpfPostgresql.Model;
using WpfPostgresql.ViewModel;
using Xunit;

namespace WpfPostgresql.Tests
{
    public class SkladViewModelTests
    {
        [Fact]
        public void AddsRaisesAndDeletesGoods()
        {
            Db.Empty();
            var vm = new SkladViewModel();
            Assert.Empty(vm.Tovars);

            vm.NewTovar.Name = "Хлеб";
            vm.NewTovar.N = 3;
            // Add saves NewTovar and then resets it to no name, N 0 and SkladID 1, ready for the
            // next item.
            vm.AddCommand.Execute(null);
            vm.NewTovar.Name = "Молоко";
            vm.NewTovar.N = 5;
            vm.AddCommand.Execute(null);
            // Milk comes before bread even though bread was added first.
            Assert.Equal(new[] { "Молоко", "Хлеб" }, vm.Tovars.Select(t => t.Name));
            Assert.Equal(new[] { 5, 3 }, vm.Tovars.Select(t => t.N));
            Assert.Null(vm.NewTovar.Name);
            Assert.Equal(0, vm.NewTovar.N);
            Assert.Equal(1, vm.NewTovar.SkladID);

            var bread = vm.Tovars[1];
            // AddedN 4 on bread's N 3 gives 7 after AddColCommand.
            bread.AddedN = 4;
            bread.ParentVm.AddColCommand.Execute(bread);
            Assert.Equal(7, vm.Tovars.Single(t => t.Name == "Хлеб").N);

            // DelTovar shows a MessageBox on failure, which can't run here: these are its calls.
            var milk = vm.Tovars[0];
            Databases.DeleteTovarById(milk.ID);
            // GetTovars reloads the list from the database after the delete.
            milk.ParentVm.GetTovars();
            Assert.Equal(new[] { "Хлеб" }, vm.Tovars.Select(t => t.Name));
        }

        [Fact]
        public void DeletingGoodsThatStandInAShopFails()
        {
            Db.Empty();
            int tovar = Db.Goods("Соль", 1);
            Db.PutInShop(Db.Shop("Магазин", "Адрес"), tovar);

            // The magzin_tovar row keeps the database from deleting salt, so a PostgresException
            // comes up and salt stays listed.
            Assert.Throws<PostgresException>(() => Databases.DeleteTovarById(tovar));
            Assert.Single(new SkladViewModel().Tovars);
        }
    }
}

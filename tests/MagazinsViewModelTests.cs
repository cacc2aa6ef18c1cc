/*
 * Checks MagazinsViewModel against the real database. Each test empties the tables through Db,
 * seeds shops, goods and parcels, then builds the view model and compares its lists with what the
 * database holds. The first test accepts a parcel into the chosen shop and checks that its goods
 * move there and its link rows are gone. The second lowers a count and deletes goods the way the
 * shop page does.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WpfPostgresql.Model;
using WpfPostgresql.ViewModel;
using Xunit;

namespace WpfPostgresql.Tests
{
    public class MagazinsViewModelTests
    {
        [Fact]
        public void AcceptsAParcelIntoTheChosenShop()
        {
            Db.Empty();
            // Db.Empty restarts identity, so first gets ID 1 and second gets ID 2.
            int first = Db.Shop("Магазин 1", "ул. Ленина, 1");
            int second = Db.Shop("Магазин 2", "ул. Мира, 2");
            // Salt stands in shop 2, while bread stays free goods, so SendParcel can still pick
            // bread.
            Db.PutInShop(second, Db.Goods("Соль", 1));
            Db.Goods("Хлеб", 2);
            Db.SendParcel("Хлеб", second, Db.Driver("Иванов"));

            var vm = new MagazinsViewModel();
            var heard = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            // The view model opens on shop 1, which has no goods, while the parcel fields show the
            // one parcel, bound for shop 2 with Иванов.
            Assert.Equal(first, vm.SelectedMagaz.ID);
            Assert.Empty(vm.TovarInMagaz);
            Assert.Equal("Хлеб", vm.TovarInPosilka.Single().Name);
            Assert.Equal("Магазин 2", vm.MagazPosilki.Name);
            Assert.Equal("Иванов", vm.VoditelPosilki.Name);

            // Choosing shop 2 reloads its goods, and the change notices land in heard.
            vm.SelectedMagaz = vm.Magazs.Single(m => m.ID == second);
            Assert.Equal(new[] { "Соль" }, vm.TovarInMagaz.Select(t => t.Name));
            Assert.Contains("TovarInMagaz", heard);
            Assert.Contains("TovarInPosilka", heard);

            // The list clears its selection while parcels are left, then picks the parcel again.
            vm.SelectedPosilka = null;
            vm.SelectedPosilka = vm.Posilkas.Single();
            // Accepting empties the parcel list and clears the selection.
            vm.AcceptCommand.Execute(null);
            Assert.Empty(vm.Posilkas);
            Assert.Null(vm.SelectedPosilka);
            // Bread now stands next to salt, in the view model and in the database alike.
            Assert.Equal(new[] { "Соль", "Хлеб" }, vm.TovarInMagaz.Select(t => t.Name));
            Assert.Equal(new[] { "Соль", "Хлеб" }, Databases.GetTovarListByMagazId(second, vm).Select(t => t.Name));
            Assert.Empty(Databases.GetPosilkas());
            // The three counts add up to 0 only when accepting removed the parcel's rows from
            // every link table.
            Assert.Equal(0, Db.Scalar("select (select count(*) from tovar_posilka) + (select count(*) from posilka_magzin) + (select count(*) from posilka_voditel)"));
        }

        [Fact]
        public void SubtractsAndDeletesTheShopsGoods()
        {
            Db.Empty();
            int shop = Db.Shop("Магазин", "Адрес");
            Db.PutInShop(shop, Db.Goods("Соль", 5));
            Db.PutInShop(shop, Db.Goods("Хлеб", 2));

            var vm = new MagazinsViewModel();
            var salt = vm.TovarInMagaz[0];
            // Salt has N 5. One subtract, run through the view model that the item points back to,
            // leaves 4, and bread keeps 2.
            salt.ParentMagazVm.SubtractCommand.Execute(salt);
            Assert.Equal(new[] { 4, 2 }, vm.TovarInMagaz.Select(t => t.N));

            // DelTovar shows a MessageBox on failure, which can't run here: these are its calls.
            var bread = vm.TovarInMagaz[1];
            // The shop link goes first, since a tovar row that a magzin_tovar row still names
            // can't be deleted.
            Databases.DeleteTovarInMagazinById(bread.ID);
            Databases.DeleteTovarById(bread.ID);
            // Refresh reloads the shop's goods from the database.
            bread.ParentMagazVm.Refresh();
            Assert.Equal(new[] { "Соль" }, vm.TovarInMagaz.Select(t => t.Name));
            Assert.Equal(new[] { "Соль" }, Databases.GetTovarList(vm).Select(t => t.Name));
        }
    }
}

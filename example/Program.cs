/*
 * Fills the database in the directory given as the first argument, or in the current one, then
 * reads it back and prints the results. Two items and two revisions of the opened item are saved
 * in one unit of work, and the queries then run without saving. A last item with an empty title is
 * rejected at save, so its line prints False.
 */
using System;
using System.IO;
using System.Linq;
using XamlFiddle.BusinessLayer;
using XamlFiddle.DataLayer.Entities;

namespace XamlFiddle.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The context's connection string resolves |DataDirectory| from this value, so it must
            // be set before the first context opens.
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.GetFullPath(args.Length > 0 ? args[0] : "."));

            var openedId = Guid.NewGuid().ToString();
            var saved = UnitOfWork.Execute(uw =>
            {
                uw.XamlFiddleItemRepository.Create(new XamlFiddleItem { Id = openedId, Title = "Opened", CsharpCode = "//", IsOpened = true });
                uw.XamlFiddleItemRepository.Create(new XamlFiddleItem { Id = Guid.NewGuid().ToString(), Title = "Selected", CsharpCode = "//", IsSelected = true });
                foreach (var xaml in new[] { "<Grid />", "<Grid><Button /></Grid>" })
                {
                    uw.XamlRevisionRepository.Create(new XamlRevision { Id = Guid.NewGuid().ToString(), XamlFiddleItemId = openedId, DateCreated = DateTime.Now, Xaml = xaml });
                }
                return 0;
            });
            Console.WriteLine("Saved: " + saved.Key);

            Console.WriteLine(UnitOfWork.ExecuteWithoutSave(uw => string.Join("\n",
                "Opened or selected: " + string.Join(", ", uw.XamlFiddleItemRepository.GetOpenedOrSelectedItems().Select(i => i.Title)),
                "Opened: " + string.Join(", ", uw.XamlFiddleItemRepository.GetOpenedItems().Select(i => i.Title)),
                "Revisions, newest first: " + string.Join(", ", uw.XamlRevisionRepository.GetByXamlId(openedId).Select(r => r.Xaml)))));

            // Title "" fails the Required check, so Key is false and nothing from this unit is
            // stored.
            var failed = UnitOfWork.Execute(uw => uw.XamlFiddleItemRepository.Create(new XamlFiddleItem { Id = Guid.NewGuid().ToString(), Title = "", CsharpCode = "//" }));
            Console.WriteLine("Saved with an empty title: " + failed.Key);
        }
    }
}

/*
 * Starts the app against a fresh temporary HOME and checks the database revision and settings. It
 * then writes an event, a service item and a person, and reads each back through a second DbHelper
 * opened on the same file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Org.Fenvivel.JwPlanner;
using Org.Fenvivel.JwPlanner.Models;
using Xunit;

namespace JwPlanner.Tests
{
    public class DatabaseTests
    {
        // The first start copies the revision-1 asset and migrates it to 8; a second start keeps the data.
        [Fact]
        public void FirstStartMigratesTheAssetAndASecondStartKeepsTheData()
        {
            // A unique folder per run means no database from an earlier run can be found.
            string home = Path.Combine(Path.GetTempPath(), "jwplanner-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // HOME is set before the start because the assertion below looks for the database file
            // under it.
            Environment.SetEnvironmentVariable("HOME", home);
            Android.App.Application.Start(typeof(Session).Assembly);

            DbHelper sql = Session.Instance.SQL;
            Assert.True(File.Exists(Path.Combine(home, Session.DatabaseName)));
            Assert.Equal(8, sql.GetDbRevision());
            Assert.Equal(13, LoadSettings(sql).Count);
            Assert.Equal(SettingModel.SCREEN_ORIENTATION_INDEX, sql.GetSetting(SettingModel.SCREEN_ORIENTATION_INDEX).SettingId);

            var day = DateTime.Today.AddDays(1);
            var ev = new EventModel { Title = "Stand", Hour = 10, Minute = 30, EventType = EventType.Stand, StartDate = day };
            sql.UpdateEvent(ev);
            sql.UpdateEventOnce(new EventOnceModel { EventId = ev.EventId, Date = day, Activated = true });
            ServiceModel service = sql.CreateService(day);
            sql.UpdateServiceItem(new ServiceItemModel { ServiceItemId = "-1", ServiceId = service.ServiceId, Day = (short)day.Day, Hours = 2, Minutes = 15, Publications = 3 });
            sql.UpdatePerson(new PersonModel("-1", "Ann Lee", "1 Main St", null, false));

            // A new DbHelper on the same name stands for the second start. It must not migrate
            // again and must see the rows written through the first.
            var again = new DbHelper(Session.DatabaseName);
            Assert.Equal(8, again.GetDbRevision());
            var events = new List<EventModel>();
            again.LoadEventList(day, events);
            Assert.Equal("Stand", Assert.Single(events).Title);
            var items = new List<ServiceItemModel>();
            again.LoadServiceItemList(again.GetService(day).ServiceId, items);
            // 2 hours 15 minutes read back as 2 * 60 + 15 = 135 minutes.
            Assert.Equal(135, Assert.Single(items).Hours * 60 + items[0].Minutes);
            var persons = new List<PersonModel>();
            again.LoadPersonList(persons);
            Assert.Equal("Ann Lee", Assert.Single(persons).FullName);
        }

        private static List<SettingModel> LoadSettings(DbHelper sql)
        {
            var list = new List<SettingModel>();
            sql.LoadSettings(list);
            return list;
        }
    }
}

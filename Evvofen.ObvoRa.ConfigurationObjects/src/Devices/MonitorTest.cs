/*
 * Holds one device's monitor-test settings as a view model: a list of test runs, each holding sub
 * entries per zone, plus a list of external monitor points. BuildStructure reconciles this data
 * with the owner's zones. It creates three external points per zone, and in every run it ensures
 * an AmpOut entry and one External entry per point for each enabled audio zone, dropping entries
 * that no longer match. ParseModel merges loaded runs into existing ones by Sequence and then
 * rebuilds, while ApplyToModel copies state back into a fresh model graph. Two commands enable or
 * disable every sub entry of the selected run.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Input;

   using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
   using Evvofen.ObvoRa.Model.Devices;
   using Evvofen.ObvoRa.Types;
   using Evvofen.GUI.Interfaces;
   using Evvofen.GUI.Tools;
   using Evvofen.GUI.Tools.DataAnnotations;

   using GalaSoft.MvvmLight.Command;

   public class MonitorTest : EvvofenViewModelBase, IMonitorTest, IModelParser<Model.Devices.MonitorTest>
   {
      /// <summary>
      /// Names written to sub entries' PointName and to external points' PointType.
      /// </summary>
      public const string POINT_TYPE_SPEAKER_CURRENT = "SpeakerCurrent";

      public const string POINT_TYPE_AMP_IN = "AmpIn";

      public const string POINT_TYPE_AMP_OUT = "AmpOut";

      public const string POINT_TYPE_CHANNEL_OUT = "ChannelOut";

      public const string POINT_TYPE_AMPLIFIER_INPUT = "AmplifierInput";

      public const string POINT_TYPE_AMPLIFIER_VOLTAGE = "AmplifierVoltage";

      public const string POINT_TYPE_EXTERNAL = "External";

      /// <summary>
      /// Starts as an empty list, so BuildStructure and the commands work before any model is
      /// parsed; it can later be replaced through TestRuns, including with null.
      /// </summary>
      private IList<IMonitorTestRun> testRuns = new List<IMonitorTestRun>();

      /// <summary>
      /// With three points per zone starting at 1, zone index 0 owns ids 1 to 3, index 1 owns ids 4
      /// to 6, and so on.
      /// </summary>
      private const int TitanExternalPointsPerZone = 3;

      private const int TitanStartingExternalPoint = 1;

      /// <summary>
      /// Null means the first run is picked on the next read of CurrentlySelectedTestRun.
      /// </summary>
      private IMonitorTestRun currentlySelectedTestRun;

      /// <summary>
      /// Null whenever the owner has no external points configured, because BuildStructure clears
      /// it in that case.
      /// </summary>
      private IList<ITitanMonitorPoint> externalMonitorPoints;

      #region Constructors and Destructors

      /// <summary>
      /// Owner must be assigned before BuildStructure, which reads its zones and external-point
      /// configuration; TestRuns is still empty here, so only external points are created.
      /// </summary>
      public MonitorTest(IMonitorTestOwner device)
      {
         this.Owner = device;

         this.BuildStructure();

         this.CheckAllCommand = new RelayCommand(
            () =>
               {
                  // Counts the disabled entries, so both the early return and the status message
                  // reflect how many entries actually change.
                  int totalCount = this.CountCheckedEntries(false);

                  if (totalCount <= 0)
                  {
                     return;
                  }

                  if (this.CurrentlySelectedTestRun?.SubEntries != null)
                  {
                     foreach (IMonitorTestSubEntry e in this.CurrentlySelectedTestRun.SubEntries)
                     {
                        e.IsEnabled = true;
                     }
                  }

                  Messages.SendStatus($"Enabled {totalCount} entries");
               },
            () => this.CountCheckedEntries(false) > 0);

         this.CheckNoneCommand = new RelayCommand(
            () =>
               {
                  // The default argument counts enabled entries, the ones this command will switch
                  // off.
                  int totalCount = this.CountCheckedEntries();

                  if (totalCount <= 0)
                  {
                     return;
                  }

                  if (this.CurrentlySelectedTestRun?.SubEntries != null)
                  {
                     foreach (IMonitorTestSubEntry e in this.CurrentlySelectedTestRun.SubEntries)
                     {
                        e.IsEnabled = false;
                     }
                  }

                  Messages.SendStatus($"Disabled {totalCount} entries");
               },
            () => this.CountCheckedEntries() > 0);
      }

      /// <summary>
      /// Counts the selected run's sub entries whose IsEnabled equals checkState, or returns 0 with
      /// no run selected; with 5 entries of which 2 are enabled, true gives 2 and false gives 3.
      /// </summary>
      private int CountCheckedEntries(bool checkState = true)
      {
         int count = this.CurrentlySelectedTestRun?.SubEntries.Count(e => e.IsEnabled == checkState) ?? 0;

         return count;
      }

      /// <summary>
      /// Leaves Owner and both commands null and builds no structure.
      /// </summary>
      public MonitorTest()
      {
      }

      #endregion

      #region Properties

      protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
      {
         get
         {
            yield break;
         }
      }

      #endregion

      public ICommand CheckAllCommand { get; }

      public ICommand CheckNoneCommand { get; }

      public override string DisplayString => $"{this.Owner.DisplayString}: Monitor Test";

      public IMonitorTestOwner Owner { get; }

      /// <summary>
      /// Distinct point names across all runs, in first-seen order; the Where runs lazily while the
      /// loop adds to pointTypes, so entries named AmpOut, External, AmpOut yield AmpOut and
      /// External.
      /// </summary>
      public IEnumerable<string> PointTypes
      {
         get
         {
            List<string> pointTypes = new List<string>();

            foreach (IMonitorTestSubEntry item in
               this.TestRuns.SelectMany(run => run.SubEntries, (run, entry) => new { run, entry })
                  .Where(a => !pointTypes.Contains(a.entry.PointName))
                  .Select(a => a.entry))
            {
               pointTypes.Add(item.PointName);
            }

            return pointTypes;
         }
      }

      /// <summary>
      /// Existing points and entries are found by their keys and reused, only missing ones are
      /// added and stale ones removed, so a repeated call adds nothing new.
      /// </summary>
      public void BuildStructure()
      {
         if (this.HasExternalMonitorPoints)
         {
            #region External Monitor Points

            // Keeps points already loaded, including their PointType, and only fills gaps.
            this.externalMonitorPoints = this.externalMonitorPoints ?? new List<ITitanMonitorPoint>();

            // Counts every zone regardless of type or enabled state; points whose ids exceed the
            // current zone range stay in the list.
            int zoneCount = this.Owner.Zones.Count;

            for (int i = 0; i < zoneCount; i++)
            {
               for (int j = 0; j < TitanExternalPointsPerZone; j++)
               {
                  // For i = 1 and j = 2 the id is 1 + 3 + 2 = 6, and the point gets TestZoneId 2.
                  int pointId = TitanStartingExternalPoint + (i * TitanExternalPointsPerZone) + j;

                  ITitanMonitorPoint point = this.externalMonitorPoints.FirstOrDefault(p => p.Id == pointId);

                  // No point found, create a new one.
                  if (point == null)
                  {
                     point = new TitanMonitorPoint(this) { Id = pointId, TestZoneId = i + 1, PointType = POINT_TYPE_AMP_OUT };
                     this.externalMonitorPoints.Add(point);
                  }
               }
            }

            #endregion

            // With null or empty TestRuns, only the external points are built.
            if (this.TestRuns?.Any() ?? false)
            {
               foreach (IMonitorTestRun testRun in this.TestRuns)
               {
                  #region Add any missing entries from the zone

                  foreach (IAudioZone zone in this.Owner.Zones.OfType<IAudioZone>().Where(z => z.IsEnabled))
                  {
                     #region Non-Speaker-Specific Sub Entries

                     string[] pointsToAdd = { POINT_TYPE_AMP_OUT };

                     foreach (string type in pointsToAdd)
                     {
                        // The AmpOut entry is matched by sequence, name and zone and must have no
                        // PointId, so it is never taken for an External entry.
                        IMonitorTestSubEntry subEntry = testRun.SubEntries
                           .FirstOrDefault(
                              e => e.SequenceId == testRun.Sequence && e.PointName == type && e.ZoneId == zone.ID
                                   && !e.PointId.HasValue);

                        if (subEntry == null)
                        {
                           subEntry = new MonitorTestSubEntry(testRun, zone.ID, type);

                           testRun.SubEntries.Add(subEntry);
                        }
                     }

                     #endregion

                     // Points belong to a zone when TestZoneId equals zone.ID, while new points
                     // get TestZoneId as the 1-based zone index.
                     List<ITitanMonitorPoint> myPoints = this.ExternalMonitorPoints.Where(p => p.TestZoneId == zone.ID).ToList();

                     foreach (var externalPoint in myPoints)
                     {
                        IMonitorTestSubEntry subEntry = testRun.SubEntries.FirstOrDefault(
                           e =>
                              e.PointId == externalPoint.Id && e.PointName == POINT_TYPE_EXTERNAL && e.ZoneId == zone.ID
                              && e.Run.Sequence == testRun.Sequence);

                        if (subEntry == null)
                        {
                           subEntry = new MonitorTestSubEntry(testRun, zone.ID, POINT_TYPE_EXTERNAL) { PointId = externalPoint.Id };

                           testRun.SubEntries.Add(subEntry);
                        }
                     }

                     #region Clean out extraneous sub entries

                     ICollection<IMonitorTestSubEntry> subEntries = testRun.SubEntries;

                     // Drops this zone's entries whose PointId matches none of the zone's points,
                     // while entries without a PointId stay; ToList snapshots the matches so
                     // Remove does not alter the sequence being enumerated.
                     foreach (IMonitorTestSubEntry z in subEntries
                        .Where(
                           z =>
                              z.ZoneId == zone.ID && z.Run.Sequence == testRun.Sequence && z.PointId.HasValue
                              && myPoints.All(p => p.Id != z.PointId.Value)).ToList())
                     {
                        subEntries.Remove(z);
                     }

                     #endregion
                  }

                  #endregion

                  #region Clean out any entries from zones that are no longer enabled.

                  // Every entry of a disabled audio zone is removed, AmpOut and External alike;
                  // each zone's matches are copied with ToList before removal.
                  foreach (IMonitorTestSubEntry entry in
                     this.Owner.Zones.OfType<IAudioZone>().Where(z => !z.IsEnabled).SelectMany(
                        zone => testRun.SubEntries.Where(e => e.ZoneId == zone.ID).ToList()))
                  {
                     testRun.SubEntries.Remove(entry);
                  }

                  #endregion
               }
            }
         }
         else
         {
            // Sets the field directly, so no property change is raised and the runs' entries are
            // left untouched.
            this.externalMonitorPoints = null;
         }
      }

      public IList<ITitanMonitorPoint> ExternalMonitorPoints
      {
         get
         {
            return this.externalMonitorPoints;
         }

         set
         {
            if (this.externalMonitorPoints != value)
            {
               this.externalMonitorPoints = value;
               // BuildStructure may add missing points to the assigned list, or reset the field to
               // null when the owner has no external points, so the notification follows the
               // reconciled value.
               this.BuildStructure();
               this.RaisePropertyChanged(() => this.ExternalMonitorPoints);
            }
         }
      }

      public IList<IMonitorTestRun> TestRuns
      {
         get
         {
            return this.testRuns;
         }

         set
         {
            // No BuildStructure runs here, so newly assigned runs are not reconciled until it is
            // called.
            if (this.testRuns != value)
            {
               this.testRuns = value;
               this.RaisePropertyChanged(() => this.TestRuns);
            }
         }
      }

      #region Derived Properties

      [Hidden]
      public bool HasExternalMonitorPoints => (this.Owner?.ExternalPointsConfiguration ?? ExternalPointsConfiguration.None) != ExternalPointsConfiguration.None;

      [Hidden]
      public bool HasMultipleRuns => this.TestRuns?.Count > 1;

      [Hidden]
      public IMonitorTestRun CurrentlySelectedTestRun
      {
         get
         {
            // Caches the first run; with no runs it stays null and is retried on the next read.
            return this.currentlySelectedTestRun ?? (this.currentlySelectedTestRun = this.TestRuns?.FirstOrDefault());
         }

         set
         {
            // Both commands' CanExecute depends on the selected run, so they are re-queried after
            // a change.
            if (this.currentlySelectedTestRun != value)
            {
               this.currentlySelectedTestRun = value;
               this.RaisePropertyChanged(() => this.CurrentlySelectedTestRun);

               (this.CheckNoneCommand as RelayCommand)?.RaiseCanExecuteChanged();
               (this.CheckAllCommand as RelayCommand)?.RaiseCanExecuteChanged();
            }
         }
      }

      #endregion

      /// <summary>
      /// When TestRuns or ExternalMonitorPoints is null, the matching model property keeps its
      /// value; otherwise it receives a new list of freshly built items.
      /// </summary>
      public void ApplyToModel(Model.Devices.MonitorTest model)
      {
         if (this.Owner != null)
         {
            model.DeviceHandle = this.Owner.DeviceHandle;
            model.IpAddress = this.Owner.IP;
            model.MacAddress = this.Owner.MACAddress;
            model.DeviceID = this.Owner.ID;
         }

         model.HasExternalMonitorPoints = this.HasExternalMonitorPoints;

         if (this.TestRuns != null)
         {
            var testRuns = new List<Model.Devices.MonitorTestRun>();

            foreach (IMonitorTestRun monitorTestRun in this.TestRuns)
            {
               var newModel = new Model.Devices.MonitorTestRun();

               monitorTestRun.ApplyToModel(newModel);

               testRuns.Add(newModel);
            }

            model.TestRuns = testRuns;
         }

         if (this.ExternalMonitorPoints != null)
         {
            var externalPoints = new List<Model.Devices.ExternalMonitorPoint>();

            foreach (ITitanMonitorPoint point in this.ExternalMonitorPoints)
            {
               var newModel = new Model.Devices.ExternalMonitorPoint();

               point.ApplyToModel(newModel);

               externalPoints.Add(newModel);
            }

            model.ExternalTitanPoints = externalPoints;
         }
      }

      /// <summary>
      /// Runs merge by Sequence: matching runs take the loaded values, unknown ones are appended,
      /// and existing runs absent from the model remain. External points are replaced as a whole
      /// unless the model has none.
      /// </summary>
      public void ParseModel(Model.Devices.MonitorTest model)
      {
         if (model.TestRuns != null)
         {
            var loadedTestRuns = new List<IMonitorTestRun>();

            foreach (Model.Devices.MonitorTestRun testRun in model.TestRuns)
            {
               var monitorTestRun = new MonitorTestRun(this);

               monitorTestRun.ParseModel(testRun);

               loadedTestRuns.Add(monitorTestRun);
            }

            if (this.TestRuns != null)
            {
               foreach (IMonitorTestRun run in loadedTestRuns)
               {
                  IMonitorTestRun existingRun = this.TestRuns.FirstOrDefault(r => r.Sequence == run.Sequence);
                  if (existingRun != null)
                  {
                     existingRun.MergeFrom(run); // Merge the new values into the existing object.
                  }
                  else
                  {
                     this.TestRuns.Add(run); // Add the test run to the existing configuration.
                  }
               }
            }
            else
            {
               this.TestRuns = loadedTestRuns; // First time, take everything that is in the config.
            }
         }

         if (model.ExternalTitanPoints != null)
         {
            var points = new List<ITitanMonitorPoint>();

            foreach (Model.Devices.ExternalMonitorPoint point in model.ExternalTitanPoints)
            {
               var newPoint = new TitanMonitorPoint(this);

               newPoint.ParseModel(point);

               points.Add(newPoint);
            }

            // The setter already runs BuildStructure with the new points.
            this.ExternalMonitorPoints = points;
         }

         // Rebuilds after both lists are in place, so runs get entries for the current points and
         // zones even when the model carried no external points.
         this.BuildStructure();
      }
   }
}

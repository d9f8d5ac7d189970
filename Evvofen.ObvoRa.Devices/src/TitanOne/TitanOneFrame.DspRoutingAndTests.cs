/*
 * Handles logic-input notifications, keeps in-memory caches of device DSP and test objects, and
 * wraps device REST paths for routing, subscriptions, tests, amplifier data and paging. Cached
 * lists live in concurrent dictionaries that are filled from the device on the first request that
 * finds them empty; some failed or completed posts clear a cache so the next read reloads from the
 * device. Meter and fault subscriptions hold one subscription record each, and registering again
 * first tears down the previous one. Routing methods read selectors or cross muxes, change
 * selections locally and post them back. Most other methods get the connection, issue one GET or
 * POST, and throw when a POST reports false.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Evvofen.ObvoRa.Devices.Configuration;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using Evvofen.ObvoRa.Devices.Events;
    using Evvofen.ObvoRa.Devices.Generic;
    using Evvofen.ObvoRa.Devices.TitanOne.Model;
    using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
    using Evvofen.ObvoRa.Devices.TitanOne.Model.Events;
    using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
    using MonitorPoint = Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest.MonitorPoint;
    using Evvofen.ObvoRa.Logging;

    using Microsoft.VisualStudio.Threading;

    public abstract partial class TitanOneFrame
    {
        /// <summary>
        /// Applies a device logic-input event: each number in the ON list sets its input's State to
        /// true, then each number in the OFF list sets it to false. Because ON is processed first,
        /// a number listed in both ends with State false. Numbers the indexer does not resolve to
        /// an input are skipped without raising anything.
        /// </summary>
        private void LogicInputs_Callback(LogicInputEvent logicInputEvent)
        {
            // A null ON or OFF list is logged as an empty list, e.g. OFF(), ON(1,4).
            Logger.Verbose(
                "Received logic input state changed: OFF("
                + string.Join(
                    ",",
                    logicInputEvent.LogicInputs.Off ?? new List<int>())
                + "), ON("
                + string.Join(
                    ",",
                    logicInputEvent.LogicInputs.On ?? new List<int>())
                + ")");

            if (logicInputEvent.LogicInputs?.On != null)
            {
                foreach (var input in logicInputEvent.LogicInputs.On)
                {
                    var logicIn = this[input];
                    if (logicIn == null)
                    {
                        continue;
                    }

                    logicIn.State = true;

                    // The handler runs on a thread-pool task, so a slow subscriber does not hold
                    // up the remaining inputs. The order in which handlers run across inputs is
                    // therefore not guaranteed, and the task is discarded, so the caller never
                    // awaits it or observes its exceptions. The handler field is read when the
                    // task runs, not when it is queued.
                    Task.Run(() => this._logicInputStateChanged?.Invoke(logicIn, new LogicInputStateChangedEventArgs(input, true))).Forget();
                }
            }

            if (logicInputEvent.LogicInputs?.Off != null)
            {
                foreach (var input in logicInputEvent.LogicInputs.Off)
                {
                    var logicIn = this[input];
                    if (logicIn == null)
                    {
                        continue;
                    }

                    logicIn.State = false;

                    Task.Run(() => this._logicInputStateChanged?.Invoke(logicIn, new LogicInputStateChangedEventArgs(input, false))).Forget();
                }
            }
        }

        /// <summary>
        /// Raises CameOnline synchronously on the caller's thread; subclasses can override this to
        /// add behaviour around the raise.
        /// </summary>
        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            this.CameOnline?.Invoke(this, e);
        }

        protected virtual void OnCameOffline(CameOfflineEventArgs e)
        {
            this.CameOffline?.Invoke(this, e);
        }

        /// <summary>
        /// Loads the cache only when it is empty, keying each item by keySelector; with duplicate
        /// keys the later item overwrites the earlier one. If the connection or the fetched list is
        /// null, the cache stays empty, an empty list is returned, and the next call tries again.
        /// Two callers that both find the cache empty each fetch and write; the dictionary accepts
        /// the concurrent writes. The result is a new list of the cached values, in the
        /// dictionary's enumeration order.
        /// </summary>
        private async Task<List<T>> GetCachedListAsync<T>(
            global::System.Collections.Concurrent.ConcurrentDictionary<string, T> cache,
            string path,
            Func<T, string> keySelector)
        {
            if (cache.Count == 0)
            {
                var connection = await this.GetConnectionAsync().ConfigureAwait(false);
                if (connection != null)
                {
                    var itemList = await connection.GetAsync<List<T>>(path).ConfigureAwait(false);
                    if (itemList != null)
                    {
                        foreach (var item in itemList)
                        {
                            cache[keySelector(item)] = item;
                        }
                    }
                }
            }

            return cache.Select(c => c.Value).ToList();
        }

        /// <summary>
        /// Returns the cached value for key without touching the device; otherwise it fetches once
        /// and stores the result under key. A null result is stored as well, so later calls return
        /// that null from the cache instead of fetching again.
        /// </summary>
        private async Task<T> GetCachedObjectAsync<T>(
            global::System.Collections.Concurrent.ConcurrentDictionary<string, T> cache,
            string path,
            string key)
            where T : class
        {
            if (cache.ContainsKey(key))
            {
                return cache[key];
            }

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            var t = await connection.GetAsync<T>(path).ConfigureAwait(false);
            cache[key] = t;
            return t;
        }

        private static void ClearMemoryCache<T>(global::System.Collections.Concurrent.ConcurrentDictionary<string, T> cache)
        {
            cache.Clear();
        }

       public Task<List<Filter>> GetCachedFiltersAsync()
            => this.GetCachedListAsync(_filterCache, "/dsp/filters", f => f.Id);

        public Task<List<GainModule>> GetCachedGainsAsync()
            => this.GetCachedListAsync(_gainCache, "/dsp/gains", g => g.Id);

        /// <summary>
        /// Test point ids are converted with ToString because every cache is keyed by string.
        /// </summary>
        public Task<List<TestPoint>> GetCachedTestPointsAsync()
            => this.GetCachedListAsync(_testPointCache, "/test/points", p => p.Id.ToString());

        public Task<List<Meter>> GetCachedMetersAsync()
            => this.GetCachedListAsync(_meterCache, "/dsp/meters", m => m.Id);

        /// <summary>
        /// A null argument interpolates as empty and gives "/dsp/selectors/"; an argument of 3
        /// gives "/dsp/selectors/3".
        /// </summary>
        private static string PathSelectors(int? selectorName = null) => $"/dsp/selectors/{selectorName}";

        public Task<List<Selector>> GetCachedSelectorsAsync()
       => this.GetCachedListAsync(_selectorCache, PathSelectors(), s => s.Id);

        /// <summary>
        /// Ambient channel ids, like test point ids, are converted to strings for the cache key.
        /// </summary>
        public Task<List<AmbientChannel>> GetCachedAmbientChannelsAsync()
            => this.GetCachedListAsync(_ambientChannelCache, "/ambientSupervisor/channels/", a => a.Id.ToString());

        public Task<List<DelayModule>> GetCachedDelaysAsync()
            => this.GetCachedListAsync(_delayCache, "/dsp/delays", d => d.Id);


        public Task<List<CrossMux>> GetCachedCrossMuxesAsync()
            => this.GetCachedListAsync(_crossMuxCache, "/dsp/crossmuxes/", c => c.Id);

        /// <summary>
        /// Any existing levels subscription is removed first, so this instance holds at most one
        /// meter subscription record. The local handler is registered before the device
        /// subscription is created. If the POST throws, the handler stays registered and no record
        /// is kept.
        /// </summary>
        public async Task RegisterForMeterEventsAsync(Action<MeterEvent> callback)
        {
            if (this._meterSubscription != null)
            {
                await this.UnregisterForMeterEventsAsync().ConfigureAwait(false);
            }

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            connection.RegisterEvent("levels", callback);

            var newSubscription =
                await connection
                    .PostAsync<SubscriptionRecord>("/subscription", new[] { "levels" })
                    .ConfigureAwait(false);
            this._meterSubscription = newSubscription;
        }

        /// <summary>
        /// Deletes the device subscription by its stored id and clears the record. The local
        /// "levels" handler is unregistered even when no subscription record was held.
        /// </summary>
        public async Task UnregisterForMeterEventsAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);

            if (this._meterSubscription != null)
            {
                await connection
                    .DeleteAsync($"/subscription/{this._meterSubscription.Id}")
                    .ConfigureAwait(false);

                this._meterSubscription = null;
            }
            connection.UnregisterEvent("levels");
        }

        /// <summary>
        /// Same sequence as the meter registration, using the "faults" event and its own
        /// subscription record.
        /// </summary>
        public async Task RegisterForFaultEventsAsync(Action<FaultEvent> callback)
        {
            if (this._faultSubscription != null)
            {
                await this.UnregisterForFaultEventsAsync().ConfigureAwait(false);
            }

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            connection.RegisterEvent("faults", callback);

            var newSubscription =
                await connection
                    .PostAsync<SubscriptionRecord>("/subscription", new[] { "faults" })
                    .ConfigureAwait(false);
            this._faultSubscription = newSubscription;
        }

        /// <summary>
        /// Deletes the faults subscription if one is recorded, then always unregisters the local
        /// "faults" handler.
        /// </summary>
        public async Task UnregisterForFaultEventsAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);

            if (this._faultSubscription != null)
            {
                await connection
                    .DeleteAsync($"/subscription/{this._faultSubscription.Id}")
                    .ConfigureAwait(false);
                this._faultSubscription = null;
            }

            connection.UnregisterEvent("faults");
        }

        /// <summary>
        /// Sets the route selector
        /// </summary>
        /// <param name="selectorType">The selector type</param>
        /// <param name="selectorNumbers">The input/output numbers to route the audio to/from</param>
        /// <param name="selectorValues">The specific input of the output number to route the selectorNumbers to/from</param>
        public async Task SetRouteSelectorAsync(string selectorType, List<int> selectorNumbers, List<int> selectorValues)
        {
            // The two lists are paired by index, so a length mismatch is rejected before any cache
            // read or network call.
            if (selectorNumbers.Count != selectorValues.Count)
            {
                throw new ArgumentException("Size of lists must match", nameof(selectorNumbers));
            }

            var cachedSelectors = (await this.GetCachedSelectorsAsync().ConfigureAwait(false)).ToList();

            var modifiedSelectors = new List<Selector>();

            for (int i = 0; i < selectorNumbers.Count; i++)
            {
                // For example, type "Out" with selector number 3 looks up a selector named "Out.3"
                // and sets its Selection to the value at the same index.
                string tempSelectorName = $"{selectorType}.{selectorNumbers[i]}";
                var selectorTemp = cachedSelectors.Find(s => s.Name == tempSelectorName);
                selectorTemp.Selection = selectorValues[i];
                // Only the selectors matched here are posted, not the whole cached list.
                modifiedSelectors.Add(selectorTemp);
            }

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            // On failure the selector cache is cleared so later reads reload from the device
            // instead of returning the values edited here.
            if (!await connection.PostAsync(PathSelectors(), modifiedSelectors).ConfigureAwait(false))
            {
                ClearMemoryCache(this._selectorCache);
                throw new Exception("Could not set selectors");
            }
        }

        /// <summary>
        /// Bypass all the limit selectors for each output
        /// </summary>
        public async Task SetBypassLimiterAsync()
        {
            // Unlike SetRouteSelectorAsync, this posts the entire selector list, with every
            // selector whose name contains "BypassLimiter" set to 1.
            var cachedSelectors = await this.GetCachedSelectorsAsync().ConfigureAwait(false);
            var selectors = cachedSelectors.ToList();
            foreach (var selector in selectors.FindAll(s => s.Name.Contains("BypassLimiter")))
            {
                selector.Selection = 1;
            }

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            // A rejected post clears the selector cache before throwing, so the changed selections
            // are not served from the cache afterwards.
            if (!await connection.PostAsync(PathSelectors(), selectors).ConfigureAwait(false))
            {
                ClearMemoryCache(this._selectorCache);
                throw new Exception("Could not set bypass limiters");
            }
        }

        /// <summary>
        /// Takes the selectorNumber and selectorValue (i.e input number and output number)
        /// and links them in the cross mux, setting all other selectorValue selections to Unselected (14)
        /// </summary>
        /// <param name="selectorNumber"></param>
        public async Task SetNetOutSelectorAsync(int selectorNumber, int selectorValue)
        {
            // Works on cross mux 2. Any other mux already selecting selectorValue is reset to 14,
            // so the value ends up selected by selectorNumber alone. For example, with
            // selectorNumber 3 and selectorValue 5, mux "1" at 5 becomes 14 and mux "3" becomes 5.
            // If the GET returns null, nothing is changed and no error is raised.
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);

            // This reads fresh from the device rather than from _crossMuxCache. The cache is
            // cleared after the post either way, so later cached reads do not return stale routing.
            var cachedCrossMuxes = await connection.GetAsync<CrossMux>("/dsp/crossmuxes/2").ConfigureAwait(false);
            if (cachedCrossMuxes != null)
            {
                foreach (var mux in cachedCrossMuxes.Muxes.Where(m => m.Selection == selectorValue && m.Id != selectorNumber.ToString()))
                {
                    mux.Selection = 14;
                }

                // Mux ids are strings, so the number is compared through ToString. First throws
                // InvalidOperationException when no mux has that id, which happens before anything
                // is posted.
                cachedCrossMuxes.Muxes.First(m => m.Id == selectorNumber.ToString()).Selection = selectorValue;
                var posted = await connection.PostAsync("/dsp/crossmuxes/", new[] { cachedCrossMuxes }).ConfigureAwait(false);
                // The cache is cleared before the result is checked, so it is dropped whether or
                // not the device accepted the post.
                ClearMemoryCache(this._crossMuxCache);
                if (!posted)
                {
                    throw new Exception("Could not set cross muxes.");
                }
            }
        }

        /// <summary>
        /// Takes the selectorNumber and selectorValue (i.e input number and output number)
        /// and links them in the cross mux, setting all other selectorValue selections to Unselected (12)
        /// </summary>
        /// <param name="selectorNumber"></param>
        public async Task SetMonSelectorAsync(int selectorNumber, int selectorValue)
        {
            // Same procedure as SetNetOutSelectorAsync, but on cross mux 1, with 12 as the reset
            // value for muxes that lose selectorValue.
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);

            var cachedCrossMuxes = await connection.GetAsync<CrossMux>("/dsp/crossmuxes/1").ConfigureAwait(false);
            if (cachedCrossMuxes != null)
            {
                foreach (var mux in cachedCrossMuxes.Muxes.Where(m => m.Selection == selectorValue && m.Id != selectorNumber.ToString()))
                {
                    mux.Selection = 12;
                }

                cachedCrossMuxes.Muxes.First(m => m.Id == selectorNumber.ToString()).Selection = selectorValue;
                var posted = await connection.PostAsync("/dsp/crossmuxes/", new[] { cachedCrossMuxes }).ConfigureAwait(false);
                ClearMemoryCache(this._crossMuxCache);
                if (!posted)
                {
                    throw new Exception("Could not set cross muxes.");
                }
            }
        }

        public async Task<TestManager> GetTestManagerAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<TestManager>(PathTest()).ConfigureAwait(false);
        }

        public async Task UpdateTestPointsAsync(TestPoint[] testPoints)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            // A failed post clears the test point cache so later cached reads reload from the
            // device.
            if (!await connection.PostAsync(PathTestPoints(), testPoints).ConfigureAwait(false))
            {
                ClearMemoryCache(this._testPointCache);
                throw new Exception("Failed posting TestPoints");
            }
        }

        public async Task UpdateTestsAsync(Test[] tests)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            // A failure here also clears the test point cache, the same cache that
            // UpdateTestPointsAsync clears.
            if (!await connection.PostAsync(PathTests(), tests).ConfigureAwait(false))
            {
                ClearMemoryCache(this._testPointCache);
                throw new Exception("Failed posting Tests");
            }
        }

        public async Task<Test> GetTestAsync(int testId)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<Test>($"/test/tests/{testId}").ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the points directly from the device each time and neither uses nor fills the test
        /// point cache.
        /// </summary>
        public async Task<List<TestPoint>> GetTestPointsAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<List<TestPoint>>("/test/points/").ConfigureAwait(false);
        }

        /// <summary>
        /// Returns only the PointId of the device's monitor point; UpdateMonitorPointAsync wraps an
        /// id the same way before posting it.
        /// </summary>
        public async Task<int> GetMonitorPointAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return (await connection.GetAsync<MonitorPoint>("/test/monitor").ConfigureAwait(false)).PointId;
        }

        public async Task UpdateMonitorPointAsync(int monPt)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            var mp = new MonitorPoint { PointId = monPt };
            if (!await connection.PostAsync("/test/monitor", mp).ConfigureAwait(false))
            {
                throw new Exception("Failed setting monitor point");
            }
        }

        /// <summary>
        /// A new test is posted to the collection path, whereas UpdateTestAsync posts to the path
        /// of the test's own Id.
        /// </summary>
        public async Task AddTestAsync(Test test)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            if (!await connection.PostAsync("/test/tests", test).ConfigureAwait(false))
            {
                throw new Exception("Failed posting test");
            }
        }

        public async Task UpdateTestAsync(Test test)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            if (!await connection.PostAsync($"/test/tests/{test.Id}", test).ConfigureAwait(false))
            {
                throw new Exception("Failed posting test");
            }
        }

        /// <summary>
        /// Starts a calibration by posting the test id with its points; GetCurrentSetAsync reads
        /// the same path back.
        /// </summary>
        public async Task InitiateSetAsync(int sequence, List<int> testPoints)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            var setData = new Calibration { TestId = sequence, Points = testPoints };
            if (!await connection.PostAsync("/test/calibration/", setData).ConfigureAwait(false))
            {
                throw new Exception("Failed initiating calibration");
            }
        }

        /// <summary>
        /// Starts a test run with the given test id and points; GetCurrentRunAsync reads the same
        /// path back.
        /// </summary>
        public async Task InitiateTestAsync(int sequence, List<int> testPoints)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            var runData = new TestRun { TestId = sequence, Points = testPoints };
            if (!await connection.PostAsync("/test/run/", runData).ConfigureAwait(false))
            {
                throw new Exception("Failed initiating test");
            }
        }

        public async Task<Calibration> GetCurrentSetAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<Calibration>("/test/calibration/").ConfigureAwait(false);
        }

        public async Task<TestRun> GetCurrentRunAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<TestRun>("/test/run/").ConfigureAwait(false);
        }

        public async Task<TestResult> GetTestResultsAsync(int testId)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<TestResult>($"/test/results/{testId}").ConfigureAwait(false);
        }

        /// <summary>
        /// Sends all ids in one delete request with the list as its body. A false result throws
        /// without saying which ids, if any, were deleted.
        /// </summary>
        public async Task DeleteTestsAsync(List<int> testIds)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            if (!await connection.DeleteAsync("/test/tests/", testIds).ConfigureAwait(false))
            {
                throw new Exception("Failed to delete all tests");
            }
        }

        public async Task<AmplifierSupervisor> GetAmplifierDataAsync()
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<AmplifierSupervisor>("/amplifierSupervisor").ConfigureAwait(false);
        }

        /// <summary>
        /// The amplifier data is posted to the path of its own Id.
        /// </summary>
        public async Task UpdateAmpSlotAsync(AmplifierData amplifierData)
        {
            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            if (!await connection.PostAsync($"/amplifierSupervisor/ampData/{amplifierData.Id}", amplifierData).ConfigureAwait(false))
            {
                throw new Exception("Failed to update amp slot");
            }
        }

        /// <summary>
        /// Builds one paging channel per zone key, with the zone number as a string id, the
        /// dictionary level, PageOnOff set from activate, and DuckMode fixed at 1. For example, {2:
        /// -6.0} with activate true gives Id "2", OverallLevel -6.0, PageOnOff 1. An empty
        /// dictionary posts an empty list. The post result is returned to the caller instead of
        /// being thrown.
        /// </summary>
        public async Task<bool> SetLevelAndPageRelayAsync(Dictionary<int, double> zoneLevelsDictionary, bool activate)
        {
            var pagingChannelList = zoneLevelsDictionary.Keys.Select(i =>
                new PagingChannel
                {
                    Id = i.ToString(),
                    OverallLevel = zoneLevelsDictionary[i],
                    PageOnOff = activate ? 1 : 0,
                    DuckMode = 1
                }).ToList();

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.PostAsync("/pagesupervisor/pagingchannels/", pagingChannelList).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as SetLevelAndPageRelayAsync except that activate sets PriorityOnOff, while
        /// PageOnOff is left at its default.
        /// </summary>
        public async Task<bool> SetPriorityLevelAndPriorityRelayAsync(Dictionary<int, double> zoneLevelsDictionary, bool activate)
        {
            var pagingChannelList = zoneLevelsDictionary.Keys.Select(i =>
                new PagingChannel
                {
                    Id = i.ToString(),
                    OverallLevel = zoneLevelsDictionary[i],
                    PriorityOnOff = activate ? 1 : 0,
                    DuckMode = 1
                }).ToList();

            var connection = await this.GetConnectionAsync().ConfigureAwait(false);
            return await connection.PostAsync("/pagesupervisor/pagingchannels/", pagingChannelList).ConfigureAwait(false);
        }
    }
}

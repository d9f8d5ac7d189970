/*
 * Holds a decoded test-results reply: a header of serial number, sequence number, mode flags and
 * date-time, plus one record per test point with its time delta, point ID, setting code, set
 * level, reading and result. Both types expose only get-only properties set in their constructors.
 */
using System.Collections.Generic;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class ReadTestResultsResponse
{
    public ReadTestResultsResponse(
        UWORD testSerialNumber,
        UWORD testSequenceNumber,
        UWORD testModeFlags,
        evvofenDATE_TIME testDateTime,
        List<ReadTestResultsRecord> testResults)
    {
        TestSerialNumber = testSerialNumber;
        TestSequenceNumber = testSequenceNumber;
        TestModeFlags = testModeFlags;
        TestDateTime = testDateTime;
        // The caller's list reference is kept as is, so later changes to that list show through
        // TestResults.
        TestResults = testResults;
    }

    public UWORD TestSerialNumber { get; }
    public UWORD TestSequenceNumber { get; }
    public UWORD TestModeFlags { get; }
    public evvofenDATE_TIME TestDateTime { get; }
    public List<ReadTestResultsRecord> TestResults { get; }
}

public class ReadTestResultsRecord
{
    public ReadTestResultsRecord(
        UWORD deltaTestTime,
        UWORD testPointId,
        UWORD testSettingCode,
        evvofenDB2 setLevel,
        evvofenDB2 testReading,
        UBYTE testResult)
    {
        DeltaTestTime = deltaTestTime;
        TestPointId = testPointId;
        TestSettingCode = testSettingCode;
        SetLevel = setLevel;
        TestReading = testReading;
        TestResult = testResult;
    }

    /// <summary>
    /// The delta is kept as the raw UWORD; nothing here converts it into a time span.
    /// </summary>
    public UWORD DeltaTestTime { get; }
    public UWORD TestPointId { get; }
    public UWORD TestSettingCode { get; }
    public evvofenDB2 SetLevel { get; }
    public evvofenDB2 TestReading { get; }
    public UBYTE TestResult { get; }
}

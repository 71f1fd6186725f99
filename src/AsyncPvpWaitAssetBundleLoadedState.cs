/*
 * Async PvP state with no members beyond the AsyncPvpState base.
 */
using UnityEngine;

public class AsyncPvpWaitAssetBundleLoadedState : AsyncPvpState
{
}

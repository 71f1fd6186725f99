namespace NtUniSdk.Unity3d
{
    /// <summary>
    /// 주문 상태 enum.
    /// </summary>
	public enum OrderStatus
	{
        /// <summary>
        /// 준비중.
        /// </summary>
		OS_PREPARING = 0,
        /// <summary>
        /// Sdk 확인중.
        /// </summary>
		OS_SDK_CHECKING,
        /// <summary>
        /// Sdk 확인 성공.
        /// </summary>
		OS_SDK_CHECK_OK,
        /// <summary>
        /// Sdk 확인 실패.
        /// </summary>
		OS_SDK_CHECK_ERR,
        /// <summary>
        /// 게임서버 확인중.
        /// </summary>
		OS_GS_CHECKING,
        /// <summary>
        /// 게임서버 확인 성공.
        /// </summary>
		OS_GS_CHECK_OK,
        /// <summary>
        /// 게임서버 확인 실패.
        /// </summary>
		OS_GS_CHECK_ERR,
        /// <summary>
        /// Wrong product id.
        /// </summary>
		OS_WRONG_PRODUCT_ID,
	};
}

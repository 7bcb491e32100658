/*
 * Reasons for a refresh, such as language, colour, market, account or order changes; values run 0
 * to 12 in declared order.
 */
namespace DraveRix.Enums
{
	public enum RefreshMessageType
	{
		CHANGE_LANGUAGE,
		CHANGE_BUY_SELL_COLOR,
		CHANGE_RISE_FALL_COLOR,
		CHANGE_MARKET,
		PORTFOLIO_SUBSCRIBE,
		JOIN_COMPETITION,
		UPDATE_COMMENTS_COUNT,
		REFRESH_FRIEND_DATA,
		UPDATE_POST_INFOS,
		CHANGE_ACCOUNT_CATEGORY,
		MODIFY_PERSONAL_INFO,
		UPDATE_ACC_DISPLAY_NAME,
		PLACE_ORDER_SUCCESS
	};
}

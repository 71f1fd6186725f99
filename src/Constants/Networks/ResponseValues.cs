// WorldChatProtocol imports this namespace; nothing in it is read.
namespace Constants.Networks.ResponseValues
{
}

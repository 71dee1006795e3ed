using Common.Log;

namespace Common
{
}

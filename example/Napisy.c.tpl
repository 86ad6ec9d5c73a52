#include "Napisy.h"

const char KodyZnakow[] =
{
    {{KODY_ZNAKOW}}
};

#ifdef ENUM_MAP_NAPISY
const unsigned short EnumMap[] =
{
    {{ENUM_MAP}}
};
#endif

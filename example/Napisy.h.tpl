#ifndef NAPISY_H
#define NAPISY_H

{{MAP_ENUM_DEF}}

typedef enum
{
    {{ENUM_JEZYKI}}
} Jezyki;

typedef enum
{
    {{ENUM_NAPISY}}
} Napisy;

extern const char KodyZnakow[];

#endif

-- Sample data: every value below is an example for trying the program, not a product's real data.
DROP TABLE IF EXISTS unit, model, modelspec, ModelMotor, power, model_voltage, converterspec, motorinfo;

-- 単位換算（基本単位 s, m/s への係数）: ClassLibCalcData.GetUnitConversion
CREATE TABLE unit (
    unit_name varchar(20) PRIMARY KEY,
    conversion double precision NOT NULL
);
INSERT INTO unit (unit_name, conversion) VALUES
    ('s', 1),
    ('ms', 0.001),
    ('min', 60),
    ('m/s', 1),
    ('mm/s', 0.001),
    ('m/min', 1.0 / 60);

-- ドライブ一覧: MotorInfo.GetMotorList_SGD7 / GetMotorList_SGDX
CREATE TABLE model (
    servo_id integer PRIMARY KEY,
    servo_name varchar(20) NOT NULL,
    mask integer NOT NULL
);
CREATE TABLE power (
    power_id integer PRIMARY KEY,
    power double precision NOT NULL
);
CREATE TABLE model_voltage (
    voltage_id integer PRIMARY KEY,
    regenerate_start_voltage double precision NOT NULL
);
CREATE TABLE modelspec (
    servosp_id integer PRIMARY KEY,
    servo_id integer NOT NULL REFERENCES model,
    servosp_name varchar(40) NOT NULL,
    power_id integer NOT NULL REFERENCES power,
    voltage_id integer NOT NULL REFERENCES model_voltage,
    current double precision NOT NULL,
    max_current double precision NOT NULL,
    energy double precision NOT NULL,
    min_allowable_resistance double precision NOT NULL,
    mask integer NOT NULL
);
CREATE TABLE ModelMotor (
    servosp_id integer NOT NULL REFERENCES modelspec,
    motorsp_id bigint NOT NULL,
    PRIMARY KEY (servosp_id, motorsp_id)
);
INSERT INTO model (servo_id, servo_name, mask) VALUES
    (1, 'SGD7W', 1),
    (2, 'SGDXW', 1);
INSERT INTO power (power_id, power) VALUES
    (1, 400),
    (2, 750);
INSERT INTO model_voltage (voltage_id, regenerate_start_voltage) VALUES
    (1, 380);
INSERT INTO modelspec (servosp_id, servo_id, servosp_name, power_id, voltage_id, current, max_current, energy, min_allowable_resistance, mask) VALUES
    (1, 1, 'SGD7W-2R8A', 1, 1, 2.8, 9.3, 10, 40, 1),
    (2, 2, 'SGDXW-5R5A', 2, 1, 5.5, 16.9, 20, 25, 1);
INSERT INTO ModelMotor (servosp_id, motorsp_id) VALUES
    (1, 154),
    (1, 155),
    (2, 155),
    (2, 156);

-- コンバータ仕様（"1.5", "3", "6" の順）: SigmaSizeDA.DataAccessor.ListConverterSpec
CREATE TABLE converterspec (
    converter_id integer PRIMARY KEY,
    name varchar(40) NOT NULL,
    out_rated double precision NOT NULL,
    out_max double precision NOT NULL,
    regenerate_rated double precision NOT NULL,
    regenerate_max double precision NOT NULL,
    resistance double precision NOT NULL,
    energy double precision NOT NULL
);
INSERT INTO converterspec (converter_id, name, out_rated, out_max, regenerate_rated, regenerate_max, resistance, energy) VALUES
    (1, '1.5kW', 1500, 4500, 150, 4000, 40, 5),
    (2, '3kW', 3000, 9000, 300, 8000, 20, 15),
    (3, '6kW', 6000, 18000, 600, 16000, 10, 30);

-- モータ定数: SigmaSizeDA.DataAccessor.ListMotorInfo
CREATE TABLE motorinfo (
    motorsp_id bigint PRIMARY KEY,
    torque_constant double precision NOT NULL,
    coil_resistance double precision NOT NULL,
    coil_mass double precision NOT NULL,
    force_constant double precision NOT NULL
);
INSERT INTO motorinfo (motorsp_id, torque_constant, coil_resistance, coil_mass, force_constant) VALUES
    (154, 0.3, 1.0, 0.5, 50),
    (155, 0.45, 0.8, 0.7, 60),
    (156, 0.6, 0.5, 1.0, 80);
